/*
 * Drives the running gateway over HTTP through the shared GatewayFixture, so every class in this
 * collection shares one gateway and the state it keeps between tests. The tests cover supervisor
 * config per tenant, supervisor extensions, listing active calls, joining, leaving and terminating
 * them, the log those actions leave, RocketCell number overrides and mappings, and the VoIP
 * connection. Each call returns the status code and the parsed JSON body, and refusals are
 * expected as 400 with error.errorCode. Because state persists, most tests use their own tenant
 * ids, and the one test that changes the shared t-sup config deletes it again.
 */
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>Supervisor configuration, extensions and call actions; RocketCell; the mobile VoIP connection.</summary>
[Collection(GatewayCollection.Name)]
public class SupervisorAndMobileTests(GatewayFixture fixture)
{
    private const string Base = "api/v1/PbxSupervisor";
    /// <summary>
    /// The fixture's client is already signed in; the expected values here show it acting as user
    /// u1 of tenant acme.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    [Fact]
    public async Task ConfigIsCreatedReadUpdatedAndResetToTheDefaults()
    {
        // Only two flags are sent on create, and the reply echoes the stored config.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/config", new { pbxTenantId = "t-cfg", bargeEnabled = false, supervisorJoinTone = true });
        Assert.Equal(200, status);
        Assert.False((bool)body["data"]["config"]["bargeEnabled"]);
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/config", new { whisperEnabled = false });
        Assert.Equal((400, "INVALID_INPUT"), (status, (string)body["error"]["errorCode"]));

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"{Base}/config/t-cfg", new { listenEnabled = false });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/config/t-cfg");
        var config = body["data"]["config"];
        Assert.Equal((false, false, true, true), ((bool)config["listenEnabled"], (bool)config["bargeEnabled"], (bool)config["whisperEnabled"], (bool)config["supervisorJoinTone"]));

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/config/t-cfg");
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/config/t-cfg");
        config = body["data"]["config"];
        Assert.Equal((true, true, true, false), ((bool)config["supervisorEnabled"], (bool)config["listenEnabled"], (bool)config["bargeEnabled"], (bool)config["supervisorJoinTone"]));
    }

    [Fact]
    public async Task SupervisorExtensionsAreCreatedReadListedUpdatedAndDeleted()
    {
        // Only canBarge is given, and canListen comes back true by default.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/extensions", new { pbxTenantId = "t-sext", pbxExtensionId = "ext-x", extension = "900", canBarge = false });
        Assert.Equal(200, status);
        var id = (string)body["data"]["extension"]["pbxSupervisorExtensionId"];
        Assert.True((bool)body["data"]["extension"]["canListen"]);
        // A second extension, created without pbxExtensionId, makes the tenant's list count two.
        await _client.SendAsync(HttpMethod.Post, $"{Base}/extensions", new { pbxTenantId = "t-sext", extension = "901" });

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"{Base}/extensions/{id}", new { pbxTenantId = "t-sext", allowedExtensions = new[] { "4000" } });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/extensions/{id}?pbxTenantId=t-sext");
        Assert.Equal(("900", false, "4000"), ((string)body["data"]["extension"]["extension"], (bool)body["data"]["extension"]["canBarge"], (string)body["data"]["extension"]["allowedExtensions"][0]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/extensions?pbxTenantId=t-sext");
        Assert.Equal(2, (int)body["data"]["totalCount"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/extensions/{id}?pbxTenantId=t-sext");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/extensions/{id}?pbxTenantId=t-sext");
        // A deleted extension is reported as 400, not 404, the way this API answers for missing
        // records.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task ActiveCallsAreListedFilteredJoinedLoggedLeftAndTerminated()
    {
        // Expects tenant t-sup to hold two active calls before any test runs: call-a, the only
        // inbound one, and call-b, on agent extension 4001 with caller +15550202.
        var (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls?pbxTenantId=t-sup");
        Assert.Equal(2, (int)body["data"]["totalCount"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls?pbxTenantId=t-sup&agentExtension=4001");
        Assert.Equal("call-b", (string)Assert.Single(body["data"]["calls"].AsArray())["activeCallId"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls?pbxTenantId=t-sup&direction=INBOUND");
        Assert.Equal("call-a", (string)Assert.Single(body["data"]["calls"].AsArray())["activeCallId"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls/call-b");
        Assert.Equal("+15550202", (string)body["data"]["call"]["callerNumber"]);

        // Extension 900 barges, then listens, then leaves call-a; each action is logged in that
        // order.
        var (status, joined) = await _client.SendAsync(HttpMethod.Post, $"{Base}/active-calls/call-a/barge", new { supervisorExtension = "900" });
        Assert.Equal(200, status);
        Assert.True((bool)joined["data"]["result"]["success"]);
        (status, _) = await _client.SendAsync(HttpMethod.Post, $"{Base}/active-calls/call-a/listen", new { supervisorExtension = "900" });
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/active-calls/call-a/supervisor");
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls/call-a/log");
        Assert.Equal(["barge", "listen", "leave"], body["data"]["logs"].AsArray().Select(l => (string)l["action"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/logs?pbxTenantId=t-sup&supervisorExtension=900&pageSize=1");
        Assert.Equal(3, (int)body["data"]["totalCount"]);
        Assert.Equal("cdr-a", (string)Assert.Single(body["data"]["logs"].AsArray())["cdrId"]);

        (status, _) = await _client.SendAsync(HttpMethod.Post, $"{Base}/active-calls/call-a/terminate", new { pbxTenantId = "t-sup" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/active-calls/wallboard/t-sup");
        Assert.Equal("call-b", (string)Assert.Single(body["data"]["calls"].AsArray())["activeCallId"]);
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/active-calls/call-a/whisper", new { supervisorExtension = "900" });
        Assert.Equal(400, status);
        Assert.Equal("NOT_FOUND", (string)body["error"]["errorCode"]);
    }

    [Fact]
    public async Task AModeTheConfigTurnsOffIsRefused()
    {
        // Turns whisper off on the shared tenant t-sup, which the active-call test also uses.
        await _client.SendAsync(HttpMethod.Post, $"{Base}/config", new { pbxTenantId = "t-sup", whisperEnabled = false });

        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/active-calls/call-b/whisper", new { supervisorExtension = "901" });

        // The delete runs before the asserts, so the defaults are restored for other tests even
        // when an assert fails.
        await _client.SendAsync(HttpMethod.Delete, $"{Base}/config/t-sup");
        Assert.Equal(400, status);
        Assert.Equal("SUPERVISOR_MODE_DISABLED", (string)body["error"]["errorCode"]);
    }

    [Fact]
    public async Task NumberPreferencesAreCreatedReadUpdatedAndDeletedAndMappingsSet()
    {
        // Creating an override for a number that already has one is refused with 400, so a change
        // needs PUT.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/RocketCell/override/447700900001", new { trunk = "trunk-a" });
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Post, "api/v1/RocketCell/override/447700900001", new { trunk = "trunk-b" });
        Assert.Equal(400, status);
        (status, _) = await _client.SendAsync(HttpMethod.Put, "api/v1/RocketCell/override/447700900001", new { trunk = "trunk-b" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/RocketCell/overrides/447700900001");
        Assert.Equal("trunk-b", (string)body["data"]["trunk"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, "api/v1/RocketCell/override/447700900001");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, "api/v1/RocketCell/overrides/447700900001");
        Assert.Equal(400, status);

        (status, _) = await _client.SendAsync(HttpMethod.Get, "api/v1/RocketCell/mappings/447700900009");
        Assert.Equal(400, status);
        (status, _) = await _client.SendAsync(HttpMethod.Put, "api/v1/RocketCell/mappings/447700900009", new { route = "mobile" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/RocketCell/mappings/447700900009");
        Assert.Equal("mobile", (string)body["data"]["route"]);
    }

    [Fact]
    public async Task TheVoipConnectionIsTheSignedInCallers()
    {
        // The default caller gets the AOR sip:u1@acme, a six-digit pairing code and a positive
        // expiry.
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/VoipRocketPbx/connection");

        Assert.Equal(200, status);
        Assert.Equal("sip:u1@acme", (string)body["data"]["accountAor"]);
        Assert.Matches("^[0-9]{6}$", (string)body["data"]["pairingCode"]);
        Assert.True((int)body["data"]["expiresInSeconds"] > 0);

        // Registers tenant "voip" with its own domain. A client that names u1 and that tenant
        // through headers then gets an AOR built from the domain, not from the tenant code.
        await _client.SendAsync(HttpMethod.Post, "api/v1/Telephony/tenant-setting", new { name = "Voip", tenantCode = "voip", domain = "voip.example.com" });
        using var caller = new HttpClient { BaseAddress = _client.BaseAddress };
        caller.DefaultRequestHeaders.Add("X-User-Id", "u1");
        caller.DefaultRequestHeaders.Add("X-Tenant-Code", "voip");
        (_, body) = await caller.SendAsync(HttpMethod.Get, "api/v1/VoipRocketPbx/connection");
        Assert.Equal("sip:u1@voip.example.com", (string)body["data"]["accountAor"]);
    }
}
