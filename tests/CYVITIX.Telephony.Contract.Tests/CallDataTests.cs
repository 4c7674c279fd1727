using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>Blacklists, caller routes, call records, the dashboard and presence.</summary>
[Collection(GatewayCollection.Name)]
public class CallDataTests(GatewayFixture fixture)
{
    private readonly HttpClient _client = fixture.Client;

    [Fact]
    public async Task CallerEntriesAreCreatedUpdatedReadListedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxBlacklist/callers", new { pbxTenantId = "t-bl", callerNumber = "+15550666", reason = "spam" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxBlacklistEntryId"];
        Assert.Equal("exact", (string)body["data"]["matchType"]);
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxBlacklist/callers", new { pbxTenantId = "t-bl", callerNumber = "+1900", matchType = "prefix" });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"api/v1/PbxBlacklist/callers/{id}", new { pbxTenantId = "t-bl", enabled = false });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxBlacklist/callers/{id}?pbxTenantId=t-bl");
        Assert.Equal(("spam", false), ((string)body["data"]["reason"], (bool)body["data"]["enabled"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxBlacklist/callers?pbxTenantId=t-bl");
        Assert.Equal(2, (int)body["data"]["total"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxBlacklist/callers/{id}?pbxTenantId=t-bl");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxBlacklist/callers/{id}?pbxTenantId=t-bl");
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task HighRiskEntriesAreCreatedUpdatedReadFilteredAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxBlacklist/high-risk", new { pbxTenantId = "t-hr", numberPattern = "+882", direction = "outbound" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["entry"]["pbxBlacklistEntryId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxBlacklist/high-risk", new { pbxTenantId = "t-hr", numberPattern = "+883", direction = "inbound" });
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxBlacklist/high-risk", new { numberPattern = "+979", description = "system" });

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxBlacklist/high-risk?pbxTenantId=t-hr&direction=outbound");
        Assert.Equal(["+882", "+979"], body["data"]["entries"].AsArray().Select(e => (string)e["numberPattern"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxBlacklist/high-risk?pbxTenantId=t-hr&includeSystem=false");
        Assert.Equal(2, (int)body["data"]["totalCount"]);

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxBlacklist/high-risk/{id}", new { enabled = false, description = "premium" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxBlacklist/high-risk/{id}");
        Assert.Equal(("premium", "outbound", "t-hr"), ((string)body["data"]["entry"]["description"], (string)body["data"]["entry"]["direction"], (string)body["data"]["entry"]["pbxTenantId"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxBlacklist/high-risk?pbxTenantId=t-hr&enabled=true&includeSystem=false");
        Assert.Equal("+883", (string)Assert.Single(body["data"]["entries"].AsArray())["numberPattern"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxBlacklist/high-risk/{id}?pbxTenantId=t-hr&tenantCode=hr");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task CallerRoutesAreCreatedReadListedReplacedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxCallerRoute",
            new { pbxTenantId = "t-cr", name = "VIP", cidPattern = "+1555", cidMatchType = "prefix", flowId = "flow-vip", priority = 2 });
        Assert.Equal(200, status);
        var id = (string)body["data"]["callerRoute"]["pbxCallerRouteId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxCallerRoute", new { pbxTenantId = "t-cr", name = "Night", flowId = "flow-night", priority = 1, enabled = false });

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCallerRoute?pbxTenantId=t-cr");
        Assert.Equal(["Night", "VIP"], body["data"]["callerRoutes"].AsArray().Select(r => (string)r["name"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCallerRoute?pbxTenantId=t-cr&enabled=true");
        Assert.Equal(id, (string)Assert.Single(body["data"]["callerRoutes"].AsArray())["pbxCallerRouteId"]);

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxCallerRoute/{id}", new { pbxTenantId = "t-cr", dnidPattern = "800", priority = 5 });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxCallerRoute/{id}?pbxTenantId=t-cr");
        var route = body["data"]["callerRoute"];
        Assert.Equal(("VIP", "800", "flow-vip", 5), ((string)route["name"], (string)route["dnidPattern"], (string)route["flowId"], (int)route["priority"]));
        Assert.Null(route["cidPattern"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxCallerRoute/{id}?pbxTenantId=t-cr");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task CallRecordsAreListedWithEveryFilterAndPaged()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr?pbxTenantId=t-cdr&pageSize=2");
        Assert.Equal(200, status);
        Assert.Equal(3, (int)body["data"]["totalCount"]);
        Assert.Equal(["cdr-3", "cdr-2"], body["data"]["records"].AsArray().Select(r => (string)r["pbxCdrId"]));
        Assert.Equal("2026-12-02T10:00:00Z", (string)body["data"]["records"][0]["startTime"]);

        async Task<string[]> Ids(string query)
        {
            var (_, found) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxCdr?pbxTenantId=t-cdr&{query}");
            return found["data"]["records"].AsArray().Select(r => (string)r["pbxCdrId"]).ToArray();
        }

        Assert.Equal(["cdr-3", "cdr-1"], await Ids("direction=inbound"));
        Assert.Equal(["cdr-1"], await Ids("clidIn=%2B15550301"));
        Assert.Equal(["cdr-2"], await Ids("dnidIn=0999&callStatus=no%20answer"));
        Assert.Equal(["cdr-2", "cdr-1"], await Ids("startFrom=2026-12-01T00:00:00Z&startTo=2026-12-01T23:59:59Z"));
        Assert.Equal(["cdr-1"], await Ids("minDuration=30&maxDuration=100"));
    }

    [Fact]
    public async Task ACallRecordIsFoundByIdCallUidOrLinkId()
    {
        var (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr/cdr-3");
        Assert.Equal("uid-3", (string)body["data"]["record"]["callUid"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr/by-call-uid/uid-2");
        Assert.Equal("cdr-2", (string)body["data"]["record"]["pbxCdrId"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr/by-link-id/link-1");
        Assert.Equal(["cdr-1", "cdr-2"], body["data"]["records"].AsArray().Select(r => (string)r["pbxCdrId"]));

        var (status, _) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr/cdr-404");
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task TheSummaryCountsWhatTheWindowHolds()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxCdr/stats/summary?pbxTenantId=t-cdr&startFrom=2026-12-01T00:00:00Z&startTo=2026-12-01T23:59:59Z");

        Assert.Equal(200, status);
        var summary = body["data"]["summary"];
        Assert.Equal((2, 70, 35, 1), ((int)summary["totalCalls"], (int)summary["totalDuration"], (int)summary["averageDuration"], (int)summary["recorded"]));
        Assert.Equal(1, (int)summary["byDirection"]["outbound"]);
        Assert.Equal(1, (int)summary["byStatus"]["NO ANSWER"]);
    }

    [Fact]
    public async Task TheDashboardCapsLiveAndRecentCallsByTheirLimits()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxDashboard/calls?pbxTenantId=t-dash&liveLimit=2&recentLimit=1");

        Assert.Equal(200, status);
        Assert.Equal(3, (int)body["data"]["activeCallCount"]);
        Assert.Equal(["call-d3", "call-d2"], body["data"]["liveCalls"].AsArray().Select(c => (string)c["activeCallId"]));
        Assert.Equal("cdr-5", (string)Assert.Single(body["data"]["recentActivity"].AsArray())["pbxCdrId"]);
    }

    [Fact]
    public async Task PresenceCoversTheStoredExtensionsWithTheirStates()
    {
        foreach (var (name, number) in new[] { ("Kim", "4000"), ("Lou", "4001"), ("Max", "7001"), ("Ned", "7002") })
            await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser", new { pbxTenantId = "t-pres", tenantCode = "pres", firstName = name, lastName = "P", email = $"{name}@p.test", extensionNumber = number });

        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPresence/pres");
        Assert.Equal(200, status);
        var summary = body["data"]["summary"];
        Assert.Equal((4, 2, 2, 1, 1), ((int)summary["total"], (int)summary["online"], (int)summary["offline"], (int)summary["inCall"], (int)summary["available"]));

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPresence/pres/available");
        Assert.Equal(["4000"], body["data"]["extensions"].AsArray().Select(e => (string)e));
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPresence/pres/7002");
        Assert.Equal(("", "Ned P"), ((string)body["data"]["presence"]["registrationState"], (string)body["data"]["presence"]["extensionName"]));
        (status, _) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPresence/pres/9999");
        Assert.Equal(400, status);
    }
}
