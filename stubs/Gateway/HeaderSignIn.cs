// Stand-in sign-in: the caller is whoever the X-User-Id header names; no header, no sign-in (401).
using System.Security.Claims;
using System.Text.Encodings.Web;
using CYVITIX.Service.Base.Services.Context;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;

namespace Gateway;

public sealed class HeaderSignIn(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "Header";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var userId = Request.Headers["X-User-Id"].ToString();
        if (string.IsNullOrWhiteSpace(userId))
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var identity = new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, userId)], SchemeName);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
    }
}

/// <summary>The signed-in caller, read from the sign-in headers.</summary>
public sealed class HeaderRequestData(IHttpContextAccessor accessor) : IRequestData
{
    private string Header(string name) => accessor.HttpContext?.Request.Headers[name].ToString() is { Length: > 0 } value ? value : null;

    public string TenantCode => Header("X-Tenant-Code");

    public string UserId => Header("X-User-Id");

    public string Email => Header("X-User-Email");
}
