// Stand-in telephony back end: serves the module's gRPC contracts from memory.
TelephonyBackend.BackendApp.Build(args).Run();
