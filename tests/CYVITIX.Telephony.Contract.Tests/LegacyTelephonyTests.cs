/*
 * Exercises the routes under api/v1/Telephony for announcements, time groups, phone numbers,
 * users, voicemail boxes, extensions and flows, through the same shared gateway client as the
 * flow-builder tests. Each test creates records under its own tenant id or code, then patches or
 * replaces them, reads them by id or by list, and deletes them, checking status codes and response
 * fields. These routes differ in shape from each other. Some carry the record id in the request
 * body (the announcement and time-group patches, the phone-number delete), and the list totals
 * appear as either "total" or "totalCount". Flow step arguments come back typed here, unlike the
 * text values returned by the flow-builder API.
 */
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>TelephonyController's obsolete endpoints, which reach the same services as the Pbx* controllers.</summary>
[Collection(GatewayCollection.Name)]
public class LegacyTelephonyTests(GatewayFixture fixture)
{
    /// <summary>
    /// Route prefix for these endpoints, resolved against the gateway's base address.
    /// </summary>
    private const string Base = "api/v1/Telephony";
    /// <summary>
    /// The client shared by the collection, carrying the fixture's identity headers.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    [Fact]
    public async Task AnnouncementsAreCreatedPatchedFoundByIdOrTypeListedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/announcement",
            new { pbxTenantId = "t-lann", tenantCode = "lann", announcementType = "OutOfHours", announcementName = "Closed", text = "We are closed" });
        Assert.Equal(200, status);
        // The new announcement id is used by the patch, the get and the delete below.
        var id = (string)body["data"]["pbxAnnouncementId"];
        // A second announcement of another type gives the type lookup and the list count something
        // to tell apart.
        await _client.SendAsync(HttpMethod.Post, $"{Base}/announcement",
            new { pbxTenantId = "t-lann", tenantCode = "lann", announcementType = "Welcome", announcementName = "Hello", text = "Hello" });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/announcement", new { pbxAnnouncementId = id, pbxTenantId = "t-lann", name = "Closed now" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/announcement?announcementId={id}");
        Assert.Equal("Closed now", (string)body["data"]["name"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/announcement?tenantCode=lann&announcementType=welcome");
        // The lower-case type "welcome" finds the announcement created as "Welcome".
        Assert.Equal("Hello", (string)body["data"]["name"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/announcement/all?tenantCode=lann");
        // The total counts both announcements of the tenant code.
        Assert.Equal(2, (int)body["data"]["total"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/announcement/{id}");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task TimeGroupsAreCreatedPatchedReadListedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/time-group", new { pbxTenantId = "t-ltg", tenantCode = "ltg", name = "Weekdays" });
        Assert.Equal(200, status);
        // The new time group id is used by the patch, the get and the delete below.
        var id = (string)body["data"]["pbxTimeGroupId"];
        await _client.SendAsync(HttpMethod.Post, $"{Base}/time-group", new { pbxTenantId = "t-ltg", tenantCode = "ltg", name = "Weekend" });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/time-group", new { pbxTimeGroupId = id, pbxTenantId = "t-ltg", description = "Mon-Fri" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/time-group/{id}");
        Assert.Equal("Mon-Fri", (string)body["data"]["description"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/timegroup/all?tenantCode=ltg");
        // Both time groups created for the tenant code are counted.
        Assert.Equal(2, (int)body["data"]["total"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/time-group/{id}");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task PhoneNumbersAreCreatedAssignedReleasedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/phone-number", new { pbxTenantId = "t-lpn", phoneNumber = "+15552001" });
        Assert.Equal(200, status);
        var didId = (string)body["data"]["pbxDidId"];

        (status, body) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/phone-number/assign", new { pbxTenantId = "t-lpn", phoneNumber = "+15552001", usedById = "ext-9", usedByType = "Extension", extensionId = "ext-9" });
        Assert.Equal(200, status);
        Assert.Equal("ext-9", (string)body["data"]["extensionId"]);
        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/phone-number/release", new { pbxTenantId = "t-lpn", phoneNumber = "+15552001" });
        Assert.Equal(200, status);
        (status, body) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/phone-number", new { pbxDidId = didId, pbxTenantId = "t-lpn" });
        Assert.Equal(200, status);
        // The number had already been released by the previous call, and the delete reports
        // wasReleased false.
        Assert.False((bool)body["data"]["wasReleased"]);
    }

    [Fact]
    public async Task UsersAreCreatedReadListedPatchedGivenACallerIdAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/user", new { pbxTenantId = "t-lusr", tenantCode = "lusr", firstName = "Eli", lastName = "Fox", email = "eli@lusr.test" });
        Assert.Equal(200, status);
        // The new user id is used by the patch, the get, the caller-id change and the delete
        // below.
        var id = (string)body["data"]["pbxUserId"];
        await _client.SendAsync(HttpMethod.Post, $"{Base}/user", new { pbxTenantId = "t-lusr", tenantCode = "lusr", firstName = "Gil", lastName = "Hart", email = "gil@lusr.test" });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/user/{id}", new { pbxTenantId = "t-lusr", extensionNumber = "3000" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/user/{id}?tenantCode=lusr");
        Assert.Equal("3000", (string)body["data"]["extensionNumber"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/user/all?pbxTenantId=t-lusr");
        // The user list is filtered by pbxTenantId, and its count appears under totalCount.
        Assert.Equal(2, (int)body["data"]["totalCount"]);

        (status, body) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/user/set-outbound-callerid", new { userId = id, newPhoneNumber = "+15553000" });
        Assert.Equal(200, status);
        Assert.Equal("+15553000", (string)body["data"]["newPhoneNumber"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/user/{id}?tenantCode=lusr");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/user/{id}");
        // Reading the deleted user answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task VoicemailBoxesAreCreatedReadReplacedAndDeleted()
    {
        // The new mailbox id is used by the replace, get and delete calls below.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/voicemail-box", new { pbxTenantId = "t-lvm", mailboxNumber = "801", name = "Front desk" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["voicemailBoxId"];

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"{Base}/voicemail-box/{id}", new { pbxTenantId = "t-lvm", maxMessages = 20, enabled = false });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/voicemail-box/{id}");
        Assert.False((bool)body["data"]["enabled"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/voicemail-box/{id}");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/voicemail-box/{id}");
        // Reading the deleted mailbox answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task ExtensionsFallBackToTheSignedInTenantAndNeedOne()
    {
        // The tenant code matches the one in the client's X-Tenant-Code header, so the tenant-less
        // listing below can find this user.
        await _client.SendAsync(HttpMethod.Post, $"{Base}/user", new { pbxTenantId = "t-acme", tenantCode = "acme", firstName = "Ida", lastName = "Jay", email = "ida@acme.test" });

        // No tenant is given in the query; the extensions come from the tenant named in the
        // header.
        var (status, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/extension/all");
        Assert.Equal(200, status);
        // The extension's name is the user's first and last names joined by a space.
        Assert.Contains(body["data"]["extensions"].AsArray(), e => (string)e["name"] == "Ida Jay");

        // A client with a user id but no tenant header gets 400 from the same route. It reuses the
        // gateway address and is disposed at the end of the test.
        using var noTenant = new HttpClient { BaseAddress = _client.BaseAddress };
        noTenant.DefaultRequestHeaders.Add("X-User-Id", "u2");
        (status, _) = await noTenant.SendAsync(HttpMethod.Get, $"{Base}/extension/all");
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task FlowsAreCreatedReadPatchedListedAndDeletedWithTypedArguments()
    {
        // The Dial step's arguments mix a string, a number and a boolean.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/flow", new
        {
            pbxTenantId = "t-lfl", tenantCode = "lfl", name = "Main",
            steps = new object[] { new { application = "Dial", arguments = new { extension = "1000", timeout = 20, record = true } } },
        });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxFlowId"];
        await _client.SendAsync(HttpMethod.Post, $"{Base}/flow", new { pbxTenantId = "t-lfl", tenantCode = "lfl", name = "Night", steps = Array.Empty<object>() });

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flow/{id}");
        var arguments = body["data"]["steps"][0]["arguments"];
        // Here the arguments keep their JSON types, so they can be read as int and bool directly.
        Assert.Equal(20, (int)arguments["timeout"]);
        Assert.True((bool)arguments["record"]);

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"{Base}/flow/{id}", new { pbxTenantId = "t-lfl", name = "Main line", enabled = false });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flow/all?tenantCode=lfl");
        Assert.Equal(2, (int)body["data"]["total"]);
        // The first flow in the list has the patched name and enabled state; the list total is 2.
        Assert.Equal("Main line", (string)body["data"]["flows"][0]["name"]);
        Assert.False((bool)body["data"]["flows"][0]["enabled"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/flow/{id}");
        Assert.Equal(200, status);
    }
}
