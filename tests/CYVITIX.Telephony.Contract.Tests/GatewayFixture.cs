/*
 * Starts the telephony back end and the gateway in-process on Kestrel, each on a loopback port the
 * OS picks. The back end reads its PBX facts from the PbxState JSON, which is written to a temp
 * file unique to this fixture instance. Because the gateway is configured with the back end's
 * bound URL, the back end must be started first. xUnit builds one GatewayFixture for every test
 * class marked with the "gateway" collection and disposes it once those classes finish, stopping
 * the gateway, then the back end, then deleting the file. The Http extension sends a request and
 * returns the status code with a parsed JSON body.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Gateway;
using Microsoft.AspNetCore.Builder;
using TelephonyBackend;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>
/// The stand-in back end on a loopback port and the gateway pointed at it, both on Kestrel, so a
/// request goes through the controller, discovery and real gRPC.
/// </summary>
public sealed class GatewayFixture : IAsyncLifetime
{
    /// <summary>
    /// Both hosts are assigned in InitializeAsync and disposed in DisposeAsync.
    /// </summary>
    private WebApplication _backend;
    private WebApplication _gateway;

    /// <summary>The PBX facts the back end reads: flow applications, presence, queue callers, ...</summary>
    public const string PbxState = """
        {
          "applications": [
            { "application": "Dial", "description": "Rings an extension", "enabled": true, "displayOrder": 2 },
            { "application": "Voicemail", "description": "Takes a voicemail", "enabled": true, "stopsFlow": true, "displayOrder": 1 },
            { "application": "Agi", "description": "Runs a script", "enabled": false, "requiresAgi": true }
          ],
          "presence": [
            { "extension": "4000", "registrationState": "Registered", "callState": "Idle" },
            { "extension": "4001", "registrationState": "Registered", "callState": "InCall" },
            { "extension": "7001", "registrationState": "Unregistered", "callState": "Idle" }
          ],
          "activeCalls": [
            { "pbxTenantId": "t-sup", "pbxCdrId": "cdr-a", "activeCallId": "call-a", "callerNumber": "+15550201", "agentExtension": "4000", "direction": "inbound" },
            { "pbxTenantId": "t-sup", "pbxCdrId": "cdr-b", "activeCallId": "call-b", "callerNumber": "+15550202", "agentExtension": "4001", "direction": "outbound" },
            { "pbxTenantId": "t-dash", "activeCallId": "call-d1", "agentExtension": "100", "startTime": "2026-12-03T12:00:00Z" },
            { "pbxTenantId": "t-dash", "activeCallId": "call-d2", "agentExtension": "101", "startTime": "2026-12-03T12:05:00Z" },
            { "pbxTenantId": "t-dash", "activeCallId": "call-d3", "agentExtension": "102", "startTime": "2026-12-03T12:10:00Z" }
          ],
          "callRecords": [
            { "pbxCdrId": "cdr-1", "callUid": "uid-1", "linkId": "link-1", "pbxTenantId": "t-cdr", "startTime": "2026-12-01T09:00:00Z", "duration": 60, "direction": "inbound", "clidIn": "+15550301", "dnidIn": "800", "callStatus": "ANSWERED", "isRecorded": true },
            { "pbxCdrId": "cdr-2", "callUid": "uid-2", "linkId": "link-1", "pbxTenantId": "t-cdr", "startTime": "2026-12-01T09:05:00Z", "duration": 10, "direction": "outbound", "clidIn": "1000", "dnidIn": "+15550999", "callStatus": "NO ANSWER" },
            { "pbxCdrId": "cdr-3", "callUid": "uid-3", "linkId": "link-3", "pbxTenantId": "t-cdr", "startTime": "2026-12-02T10:00:00Z", "duration": 200, "direction": "inbound", "clidIn": "+15550302", "dnidIn": "800", "callStatus": "ANSWERED" },
            { "pbxCdrId": "cdr-4", "callUid": "uid-4", "pbxTenantId": "t-dash", "startTime": "2026-12-03T10:00:00Z", "duration": 30, "direction": "inbound" },
            { "pbxCdrId": "cdr-5", "callUid": "uid-5", "pbxTenantId": "t-dash", "startTime": "2026-12-03T11:00:00Z", "duration": 40, "direction": "inbound" }
          ],
          "queueCallers": {
            "Support": [
              { "callerId": "c2", "callerNumber": "+15550102", "position": 2, "waitTime": 30 },
              { "callerId": "c1", "callerNumber": "+15550101", "position": 1, "waitTime": 90 }
            ]
          }
        }
        """;

    /// <summary>
    /// A GUID in "N" format (32 hex digits, no hyphens) keeps the file name apart from files of
    /// other fixture instances.
    /// </summary>
    private readonly string _stateFile = Path.Combine(Path.GetTempPath(), $"pbx-state-{Guid.NewGuid():N}.json");

    /// <summary>
    /// Null until InitializeAsync has run; it carries the identity headers that StartGatewayAsync
    /// adds.
    /// </summary>
    public HttpClient Client { get; private set; }

    public async Task InitializeAsync()
    {
        // The file must exist before the back end is built, because the back end's PbxState
        // setting points at it.
        await File.WriteAllTextAsync(_stateFile, PbxState);
        // Port 0 lets the OS choose a free port. The real address can be read from Urls only after
        // StartAsync.
        _backend = BackendApp.Build(["--urls=http://127.0.0.1:0", $"--PbxState={_stateFile}"]);
        await _backend.StartAsync();
        (_gateway, Client) = await StartGatewayAsync(_backend.Urls.First());
    }

    /// <summary>A gateway whose discovery points at <paramref name="backendUrl"/> (empty: no back end).</summary>
    public static async Task<(WebApplication, HttpClient)> StartGatewayAsync(string backendUrl)
    {
        // The discovery entry for the telephony service is set through the colon-separated
        // configuration key.
        var gateway = GatewayApp.Build(["--urls=http://127.0.0.1:0", $"--Discovery:CYVITIX.Telephony={backendUrl}"]);
        await gateway.StartAsync();
        var client = new HttpClient { BaseAddress = new Uri(gateway.Urls.First()) };
        // Every request carries a user id, an email and a tenant code. The legacy extension test
        // relies on this tenant code when its query gives none.
        client.DefaultRequestHeaders.Add("X-User-Id", "u1");
        client.DefaultRequestHeaders.Add("X-User-Email", "u1@acme.test");
        client.DefaultRequestHeaders.Add("X-Tenant-Code", "acme");
        return (gateway, client);
    }

    /// <summary>
    /// Shuts down in the reverse order of start-up, then removes the state file.
    /// </summary>
    public async Task DisposeAsync()
    {
        await _gateway.DisposeAsync();
        await _backend.DisposeAsync();
        File.Delete(_stateFile);
    }
}

/// <summary>
/// Binds the collection name to GatewayFixture, so test classes marked
/// [Collection(GatewayCollection.Name)] share one fixture instance.
/// </summary>
[CollectionDefinition(Name)]
public sealed class GatewayCollection : ICollectionFixture<GatewayFixture>
{
    public const string Name = "gateway";
}

public static class Http
{
    /// <summary>Sends a request and returns the status and the JSON body (null when empty or not JSON).</summary>
    public static async Task<(int Status, JsonNode Body)> SendAsync(this HttpClient client, HttpMethod method, string url, object body = null)
    {
        using var request = new HttpRequestMessage(method, url);
        // HttpContent is sent as given; any other object is serialized to JSON by JsonContent.
        if (body != null)
            request.Content = body as HttpContent ?? JsonContent.Create(body);
        // Both the request and the response are disposed when the method returns, after the body
        // has been read into a string.
        using var response = await client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        JsonNode json = null;
        // An empty body gives null. A body that is not valid JSON is returned as a JSON string
        // value, so callers can still inspect the raw text.
        try { json = text.Length > 0 ? JsonNode.Parse(text) : null; } catch (System.Text.Json.JsonException) { json = JsonValue.Create(text); }
        return ((int)response.StatusCode, json);
    }
}
