// Stand-in host: loads TelephonyModule, its controllers and a stand-in sign-in.
Gateway.GatewayApp.Build(args).Run();
