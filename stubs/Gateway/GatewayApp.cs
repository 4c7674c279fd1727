// Stand-in host: the gateway's part of loading the telephony module, no more.
using cyvitix.telephony.contract;
using CYVITIX.Service.Base.Services.Context;
using Microsoft.AspNetCore.Authentication;
using ServiceRegister;

namespace Gateway;

public static class GatewayApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.Services.AddModule<TelephonyModule>();
        builder.Services
            .AddControllers(options => options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true)
            .AddApplicationPart(typeof(TelephonyModule).Assembly)
            // The module's request types are gRPC contracts: their [Required] marks are for the back end,
            // and the controllers fill route ids into them after binding, so binding does not answer 400.
            .ConfigureApiBehaviorOptions(options => options.SuppressModelStateInvalidFilter = true);
        builder.Services.AddMediatR(config => config.RegisterServicesFromAssemblyContaining<TelephonyModule>());
        builder.Services.AddAuthentication(HeaderSignIn.SchemeName)
            .AddScheme<AuthenticationSchemeOptions, HeaderSignIn>(HeaderSignIn.SchemeName, null);
        builder.Services.AddAuthorization();
        builder.Services.AddHttpContextAccessor();
        builder.Services.AddScoped<IRequestData, HeaderRequestData>();

        var app = builder.Build();
        app.UseAuthentication();
        app.UseAuthorization();
        app.MapControllers();
        return app;
    }
}
