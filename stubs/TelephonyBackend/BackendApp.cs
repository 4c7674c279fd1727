// Stand-in telephony back end: the gRPC host and the services it maps.
using Microsoft.AspNetCore.Server.Kestrel.Core;
using ProtoBuf.Grpc.Server;

namespace TelephonyBackend;

public static class BackendApp
{
    /// <summary>Above the 15 MB audio uploads the module sends.</summary>
    public const int MaxMessageBytes = 16 * 1024 * 1024;

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        });
        // gRPC without TLS: every endpoint speaks HTTP/2 only.
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));
        builder.Services.AddCodeFirstGrpc(options =>
        {
            options.MaxReceiveMessageSize = MaxMessageBytes;
            options.MaxSendMessageSize = MaxMessageBytes;
        });
        builder.Services.AddSingleton<PbxStore>();
        builder.Services.AddSingleton(provider => PbxState.Load(builder.Configuration, builder.Environment));

        var app = builder.Build();
        app.MapGrpcService<TelephonyService>();
        app.MapGrpcService<AnnouncementService>();
        app.MapGrpcService<TimeGroupService>();
        app.MapGrpcService<VoicemailBoxService>();
        app.MapGrpcService<PhoneNumberService>();
        app.MapGrpcService<PbxUserService>();
        app.MapGrpcService<ExtensionService>();
        app.MapGrpcService<FlowService>();
        app.MapGrpcService<FlowBuilderService>();
        app.MapGrpcService<QueueService>();
        app.MapGrpcService<RingGroupService>();
        app.MapGrpcService<ShortCodeMappingService>();
        app.MapGrpcService<MohClassService>();
        app.MapGrpcService<SupervisorService>();
        app.MapGrpcService<RocketCellService>();
        app.MapGrpcService<VoipRocketPbxService>();
        app.MapGrpcService<BlacklistService>();
        app.MapGrpcService<CallerRouteService>();
        app.MapGrpcService<CdrService>();
        app.MapGrpcService<PbxDashboardService>();
        app.MapGrpcService<PresenceService>();
        return app;
    }
}
