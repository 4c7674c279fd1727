/*
 * Covers the Telephony controller through the shared gateway: issuing a token for the signed-in
 * caller and by org, and a tenant's full lifecycle including cascade delete. It also checks the
 * gateway's error answers when the caller is not signed in, when no back-end URL is set, and when
 * the back end cannot be reached. The last two start a separate gateway with StartGatewayAsync and
 * a chosen back-end URL, and dispose it at the end of the test.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

[Collection(GatewayCollection.Name)]
public class TelephonyControllerTests(GatewayFixture fixture)
{
    private readonly HttpClient _client = fixture.Client;

    [Fact]
    public async Task TokenNamesTheSignedInCaller()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/Telephony/token");

        Assert.Equal(200, status);
        Assert.Equal("u1", (string)body["data"]["username"]);
        // The jti joins the username and the tenant code with an underscore, and the token has
        // three dot-separated parts, the shape of a JWT.
        Assert.Equal("u1_acme", (string)body["data"]["jti"]);
        Assert.Equal(3, ((string)body["data"]["token"]).Split('.').Length);
    }

    [Fact]
    public async Task TokenByOrgTargetsTheOrgPhoneExtension()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/Telephony/token", new { orgId = "globex", userEmail = "x@globex.test" });

        Assert.Equal(200, status);
        // The username is the org id plus "-PHONE"; the email sent with it does not appear in the
        // name.
        Assert.Equal("globex-PHONE", (string)body["data"]["username"]);
    }

    [Fact]
    public async Task TenantIsCreatedReadListedUpdatedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/Telephony/tenant-setting", new { name = "Initech", tenantCode = "initech", timezone = "UTC" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxTenantId"];

        (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/Telephony/tenant?code=initech");
        Assert.Equal(200, status);
        Assert.Equal(id, (string)body["data"]["pbxTenantId"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/Telephony/tenant/all?pageSize=500");
        Assert.Contains(body["data"]["tenants"].AsArray(), t => (string)t["code"] == "initech");

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"api/v1/Telephony/tenant/{id}", new { name = "Initech Ltd" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/Telephony/tenant?id={id}");
        Assert.Equal("Initech Ltd", (string)body["data"]["name"]);

        // A time group under the tenant gives cascadeDelete something to remove; after the delete,
        // the group list for that tenant totals zero.
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new { pbxTenantId = id, name = "Office" });
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/Telephony/tenant/{id}?cascadeDelete=true");
        Assert.Equal(200, status);
        (status, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/Telephony/tenant?id={id}");
        Assert.Equal(400, status);
        // A deleted tenant reads as 400 with NOT_FOUND.
        Assert.Equal("NOT_FOUND", (string)body["error"]["errorCode"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxTimeGroup?pbxTenantId={id}");
        Assert.Equal(0, (int)body["data"]["total"]);
    }

    [Fact]
    public async Task WithoutSignInTheAnswerIs401()
    {
        // A fresh client without the fixture's default headers, so the request carries no sign-in.
        using var anonymous = new HttpClient { BaseAddress = _client.BaseAddress };

        var (status, _) = await anonymous.SendAsync(HttpMethod.Get, "api/v1/Telephony/token");

        Assert.Equal(401, status);
    }

    [Fact]
    public async Task WithoutABackEndUrlTheAnswerIs503()
    {
        // An empty back-end URL makes the gateway answer 503.
        var (gateway, client) = await GatewayFixture.StartGatewayAsync("");
        await using (gateway)
        {
            var (status, _) = await client.SendAsync(HttpMethod.Get, "api/v1/Telephony/token");
            Assert.Equal(503, status);
        }
    }

    [Fact]
    public async Task AFailedTokenCallAnswers400WithoutTheStackTrace()
    {
        // Binding port 0 makes the OS pick a free port; stopping the listener leaves nothing
        // listening there, so the gateway's back-end call fails to connect.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        var port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        var (gateway, client) = await GatewayFixture.StartGatewayAsync($"http://127.0.0.1:{port}");
        await using (gateway)
        {
            var (status, body) = await client.SendAsync(HttpMethod.Get, "api/v1/Telephony/token");
            Assert.Equal(400, status);
            Assert.Contains("Unavailable", (string)body);
            // The failure is answered as 400 with a message containing "Unavailable", and no line
            // of the body starts the way a .NET stack frame does.
            Assert.DoesNotContain("   at ", (string)body);
        }
    }
}
