/*
 * Checks the gateway's HTTP contract for PBX directory records: announcements, time groups,
 * voicemail boxes, phone numbers, users, extensions and the dial-out options built from them.
 * Every test uses the one client from the collection fixture. Each call goes through SendAsync,
 * which sends a JSON or multipart body and gives back a status code and a JSON body; results sit
 * under data and failures under error. Within a test, later calls use ids returned by earlier
 * ones, so the steps must stay in their order. Totals and list positions asserted here count only
 * records made under the tenant id each test picks, so a new test that reuses one of those ids can
 * change them.
 */
using System.Net.Http.Headers;
using System.Text;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>Announcements, time groups, voicemail boxes, phone numbers, users and extensions.</summary>
[Collection(GatewayCollection.Name)]
public class PbxDirectoryTests(GatewayFixture fixture)
{
    /// <summary>
    /// Every test in the collection shares this client through the fixture, and nothing in this
    /// class disposes it.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    /// <summary>
    /// A short byte header that stands for a valid WAV body: the upload test expects 200 for it,
    /// and WavOf in the size test pads it with zero bytes. It is 16 bytes long: a four-byte ASCII
    /// tag, four numeric bytes, then an eight-byte ASCII tag.
    /// </summary>
    private static readonly byte[] Wav = [.. Encoding.ASCII.GetBytes("RIFF"), 36, 0, 0, 0, .. Encoding.ASCII.GetBytes("WAVEfmt ")];

    /// <summary>
    /// Builds the multipart body for the announcement upload route. The tenant, a fixed type and a
    /// fixed name go in as form fields, and the bytes go in as the AudioFile part under the given
    /// file name. The fixed name Hello is what the upload answer echoes, which lets the first test
    /// tell the uploaded record apart from the one created by JSON.
    /// </summary>
    private static MultipartFormDataContent Form(string tenant, string fileName, byte[] file)
    {
        var form = new MultipartFormDataContent
        {
            { new StringContent(tenant), "PbxTenantId" },
            { new StringContent("Welcome"), "AnnouncementType" },
            { new StringContent("Hello"), "AnnouncementName" },
        };
        var content = new ByteArrayContent(file);
        // The part is labelled as generic binary, and every caller here passes a .wav name, so
        // accepted and refused uploads differ only in their bytes.
        content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        form.Add(content, "AudioFile", fileName);
        return form;
    }

    [Fact]
    public async Task AnnouncementsAreCreatedUploadedReadListedAndDeleted()
    {
        // Creates a text-only announcement through the JSON route; its id drives the read and
        // delete steps below.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement",
            new { pbxTenantId = "t-ann", announcementType = "Welcome", announcementName = "Hi", text = "Welcome to Acme" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxAnnouncementId"];

        (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement/upload", Form("t-ann", "hello.wav", Wav));
        // The upload adds a second announcement under the same tenant. Its announcementName is the
        // form's Hello, not the Hi sent in the JSON create.
        Assert.Equal(200, status);
        Assert.Equal("Hello", (string)body["data"]["announcementName"]);

        (status, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxAnnouncement/{id}?pbxTenantId=t-ann");
        // Reading by id needs the tenant in the query and returns the text stored at creation.
        Assert.Equal("Welcome to Acme", (string)body["data"]["text"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxAnnouncement?pbxTenantId=t-ann&pageSize=1");
        // pageSize=1 separates the two counts: total reports both records of the tenant (the JSON
        // one and the uploaded one), while the page holds just one.
        Assert.Equal(2, (int)body["data"]["total"]);
        Assert.Single(body["data"]["announcements"].AsArray());

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxAnnouncement/{id}?pbxTenantId=t-ann");
        // Delete answers 200, and the same read afterwards must answer 400 rather than a not-found
        // code; this test pins that contract.
        Assert.Equal(200, status);
        (status, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxAnnouncement/{id}?pbxTenantId=t-ann");
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task AnUploadThatIsNotAudioIsRefusedWithTheHelpersMessage()
    {
        // This upload uses the same content type and .wav name as an accepted one, and only its
        // body, plain ASCII text, differs. The 400 must therefore come from checking the bytes
        // themselves.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement/upload", Form("t-ann", "notes.wav", Encoding.ASCII.GetBytes("just some text")));

        Assert.Equal(400, status);
        // error.details is matched by substring, so extra wording around the phrase still passes.
        Assert.Contains("not valid WAV audio", (string)body["error"]["details"]);
    }

    [Fact]
    public async Task AudioPastGrpcsDefaultLimitPassesAndAudioPastTheCapIsRefused()
    {
        // Appends megabytes × 1024 × 1024 zero bytes to the 16-byte header. WavOf(6) is 6,291,472
        // bytes and WavOf(17) is 17,825,808 bytes.
        static byte[] WavOf(int megabytes) => [.. Wav, .. new byte[megabytes * 1024 * 1024]];

        // The 6 MB upload must be accepted. Its separate tenant keeps it out of the announcement
        // totals in the first test.
        var (status, _) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement/upload", Form("t-big", "long.wav", WavOf(6)));
        Assert.Equal(200, status);

        // The 17 MB upload must be refused with 400 and the title Audio file too large. The cap
        // therefore lies between 6 and 17 MB, and this test does not pin it more closely.
        var (refused, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement/upload", Form("t-big", "huge.wav", WavOf(17)));
        Assert.Equal(400, refused);
        Assert.Equal("Audio file too large", (string)body["error"]["title"]);
    }

    [Fact]
    public async Task AnAnnouncementOrTimeGroupThatARecordNamesCannotBeDeleted()
    {
        // Setup makes the announcement the greeting of a voicemail box and names the time group in
        // a GotoIfTime step of a flow, so another record references each of them. Setup statuses
        // are not asserted; if setup failed, the deletes below would give an unexpected status
        // instead of 409.
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxAnnouncement",
            new { pbxTenantId = "t-use", announcementType = "Voicemail", announcementName = "Greeting", audioUrl = "https://audio.test/g.wav" });
        var announcementId = (string)body["data"]["pbxAnnouncementId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxVoicemailBox",
            new { pbxTenantId = "t-use", mailboxNumber = "500", name = "Sales", greetingAnnouncementId = announcementId });
        (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new { pbxTenantId = "t-use", name = "Office" });
        var timeGroupId = (string)body["data"]["pbxTimeGroupId"];
        // The step's arguments carry timeGroupId as a property named after the local variable, and
        // that is the reference the in-use check has to find.
        await _client.SendAsync(HttpMethod.Post, "api/v1/Telephony/flow", new
        {
            pbxTenantId = "t-use", name = "Hours",
            steps = new[] { new { application = "GotoIfTime", arguments = new { timeGroupId } } },
        });

        // Deleting a referenced asset is refused with 409 and error code PBX_ASSET_IN_USE. The
        // time group delete below checks only the status.
        var (status, answer) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxAnnouncement/{announcementId}?pbxTenantId=t-use");
        Assert.Equal(409, status);
        Assert.Equal("PBX_ASSET_IN_USE", (string)answer["error"]["errorCode"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxTimeGroup/{timeGroupId}?pbxTenantId=t-use");
        Assert.Equal(409, status);
    }

    [Fact]
    public async Task TimeGroupsAreCreatedUpdatedReadListedAndDeleted()
    {
        // Creates one business-hours group with a single Monday schedule, then a second group
        // created disabled and with no schedule.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new
        {
            pbxTenantId = "t-tg", name = "Office", timeGroupType = "BusinessHours",
            daySchedules = new[] { new { day = "Monday", enabled = true, timeStart = "09:00", timeEnd = "17:00" } },
        });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxTimeGroupId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new { pbxTenantId = "t-tg", name = "Holidays", enabled = false });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"api/v1/PbxTimeGroup/{id}", new { pbxTenantId = "t-tg", name = "Office hours" });
        // The PATCH sends only a new name. The read below still finds the Monday schedule's end
        // time, so PATCH must leave unsent fields unchanged.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxTimeGroup/{id}?pbxTenantId=t-tg");
        Assert.Equal("Office hours", (string)body["data"]["name"]);
        Assert.Equal("17:00", (string)body["data"]["daySchedules"][0]["timeEnd"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxTimeGroup?pbxTenantId=t-tg");
        // The list returns both groups of the tenant in creation order, so index 1 is the group
        // created with enabled false.
        Assert.Equal(2, (int)body["data"]["total"]);
        Assert.False((bool)body["data"]["timeGroups"][1]["enabled"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxTimeGroup/{id}?pbxTenantId=t-tg");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task VoicemailBoxesAreCreatedReadFilteredUpdatedAndDeleted()
    {
        // Two boxes, 701 and 702, with different names give the search and id filters something to
        // tell apart.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxVoicemailBox", new { pbxTenantId = "t-vm", mailboxNumber = "701", name = "Support" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["voicemailBoxId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxVoicemailBox", new { pbxTenantId = "t-vm", mailboxNumber = "702", name = "Billing" });

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxVoicemailBox?pbxTenantId=t-vm&search=bill");
        // search=bill finds the box named Billing, so the search ignores case. The ids filter that
        // follows returns only the box with that id.
        Assert.Equal("702", (string)Assert.Single(body["data"]["voicemailBoxes"].AsArray())["mailboxNumber"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxVoicemailBox?pbxTenantId=t-vm&ids={id}");
        Assert.Equal("701", (string)Assert.Single(body["data"]["voicemailBoxes"].AsArray())["mailboxNumber"]);

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxVoicemailBox/{id}", new { pbxTenantId = "t-vm", name = "Help desk", forwardEmails = new[] { "help@acme.test" } });
        // The PUT sends name and forwardEmails without a mailbox number, and the reads show both
        // new values stored.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxVoicemailBox/{id}?pbxTenantId=t-vm");
        Assert.Equal("Help desk", (string)body["data"]["name"]);
        Assert.Equal("help@acme.test", (string)body["data"]["forwardEmails"][0]);

        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxVoicemailBox/{id}");
        // Without pbxTenantId the read is refused with 400 even for an existing id, so this route
        // requires the tenant.
        Assert.Equal(400, status);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxVoicemailBox/{id}?pbxTenantId=t-vm");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task PhoneNumbersAreCreatedAssignedListedReleasedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-pn", phoneNumber = "+15550001" });
        // The first number's pbxDidId is kept for the two delete attempts. The second number stays
        // unassigned so the list can contrast the two.
        Assert.Equal(200, status);
        var didId = (string)body["data"]["pbxDidId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-pn", phoneNumber = "+15550002" });

        (status, _) = await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxPhoneNumber/assign", new { pbxTenantId = "t-pn", phoneNumber = "+15550001", usedById = "flow-x", usedByType = "Flow", pbxFlowId = "flow-x" });
        // Assigning identifies the number by its value rather than its id and ties it to a flow.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPhoneNumber?pbxTenantId=t-pn");
        // The list keeps creation order: index 0 is the assigned number and index 1 the free one.
        Assert.Equal(2, (int)body["data"]["total"]);
        Assert.True((bool)body["data"]["phoneNumbers"][0]["isAssigned"]);
        Assert.False((bool)body["data"]["phoneNumbers"][1]["isAssigned"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, "api/v1/PbxPhoneNumber", new { pbxDidId = didId, pbxTenantId = "t-pn" });
        // Deleting an assigned number is refused with 400. After release, the same delete succeeds
        // and reports didDeleted true. This delete carries its ids in a request body, not in the
        // query.
        Assert.Equal(400, status);
        (status, _) = await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxPhoneNumber/release", new { pbxTenantId = "t-pn", phoneNumber = "+15550001" });
        Assert.Equal(200, status);
        (status, body) = await _client.SendAsync(HttpMethod.Delete, "api/v1/PbxPhoneNumber", new { pbxDidId = didId, pbxTenantId = "t-pn" });
        Assert.Equal(200, status);
        Assert.True((bool)body["data"]["didDeleted"]);
    }

    [Fact]
    public async Task AUserGetsAnExtensionVoicemailAndFlowAndIsReadListedUpdatedAndDeleted()
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser",
            new { pbxTenantId = "t-usr", tenantCode = "usr", firstName = "Ann", lastName = "Lee", email = "ann@usr.test" });
        // A user created without an extension number gets 1000 and, by default, a voicemail box
        // and a main flow. The next user gets 1001, so numbers are handed out in sequence per
        // tenant.
        Assert.Equal(200, status);
        var user = body["data"];
        Assert.Equal("1000", (string)user["extensionNumber"]);
        var id = (string)user["pbxUserId"];
        (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser",
            new { pbxTenantId = "t-usr", tenantCode = "usr", firstName = "Bob", lastName = "Ray", email = "bob@usr.test", createFlows = false, voicemailEnabled = false });
        Assert.Equal("1001", (string)body["data"]["extensionNumber"]);
        // With createFlows false, mainFlowId is expected to be present but empty. With
        // voicemailEnabled false, voicemailBoxId is expected to be null, which is why the two
        // flags use different asserts.
        Assert.Equal("", (string)body["data"]["mainFlowId"]);
        Assert.Null(body["data"]["voicemailBoxId"]);

        (status, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxVoicemailBox/{user["voicemailBoxId"]}?pbxTenantId=t-usr");
        // The default box lists exactly one assigned flow, and it is the user's main flow; that
        // flow can also be fetched by id.
        Assert.Equal(200, status);
        Assert.Equal((string)user["mainFlowId"], (string)Assert.Single(body["data"]["assignedFlowIds"].AsArray()));
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/Telephony/flow/{user["mainFlowId"]}");
        Assert.Equal(200, status);

        (status, _) = await _client.SendAsync(HttpMethod.Patch, $"api/v1/PbxUser/{id}", new { pbxTenantId = "t-usr", name = "Ann Smith", ringTimeout = 25 });
        // The PATCH carries name and ringTimeout. The read by id that follows needs no tenant,
        // unlike the voicemail reads.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxUser/{id}");
        Assert.Equal("Ann Smith", (string)body["data"]["name"]);
        Assert.Equal(25, (int)body["data"]["ringTimeout"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxUser?pbxTenantId=t-usr");
        // totalCount covers both users of the tenant.
        Assert.Equal(2, (int)body["data"]["totalCount"]);

        (status, body) = await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxUser/set-outbound-callerid", new { userId = id, newPhoneNumber = "+15559999" });
        // Before this change the user's outbound caller id was its extension number 1000, which
        // the response returns as oldPhoneNumber.
        Assert.Equal(200, status);
        Assert.Equal("1000", (string)body["data"]["oldPhoneNumber"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxUser/{id}?tenantCode=usr");
        // Deleting the user by tenantCode also removes its main flow (the read answers 400) and
        // its extension. Only the second user's extension is left in the list.
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/Telephony/flow/{user["mainFlowId"]}");
        Assert.Equal(400, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/pbx/extensions?tenantCode=usr");
        Assert.Equal("Bob Ray", (string)Assert.Single(body["data"]["extensions"].AsArray())["name"]);
    }

    [Fact]
    public async Task DialOutOptionsAreTheTenantsFreeNumbersAndTheUsersOwn()
    {
        // Three numbers for the tenant: the first stays free, the second goes to uam-1 and the
        // third to uam-2.
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-dial", tenantCode = "dial", phoneNumber = "+15551001" });
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-dial", tenantCode = "dial", phoneNumber = "+15551002" });
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-dial", tenantCode = "dial", phoneNumber = "+15551003" });
        await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxPhoneNumber/assign", new { pbxTenantId = "t-dial", phoneNumber = "+15551002", usedById = "uam-1", usedByType = "User" });
        await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxPhoneNumber/assign", new { pbxTenantId = "t-dial", phoneNumber = "+15551003", usedById = "uam-2", usedByType = "User" });

        // Asking for uam-1 must give the free number and then its own, in that order. The number
        // held by uam-2 is left out.
        var (status, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxUser/dial-out-options?tenantCode=dial&uamUserId=uam-1");

        Assert.Equal(200, status);
        Assert.Equal(["+15551001", "+15551002"], body["data"]["options"].AsArray().Select(o => (string)o["phoneNumber"]));
    }

    [Fact]
    public async Task ExtensionsAreListedWithSearchShortCodeAndIds()
    {
        // The first user takes the next free extension. The second asks for 2001 explicitly, and
        // its extensionId is kept for the shortCode and ids filters.
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser", new { pbxTenantId = "t-ext", tenantCode = "ext", firstName = "Cara", lastName = "Diaz", email = "c@ext.test" });
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser", new { pbxTenantId = "t-ext", tenantCode = "ext", firstName = "Dan", lastName = "Eve", email = "d@ext.test", extensionNumber = "2001" });
        var danExtension = (string)body["data"]["extensionId"];

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/pbx/extensions?tenantCode=ext");
        // Both users' extensions are listed.
        Assert.Equal(2, (int)body["data"]["totalCount"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/pbx/extensions?tenantCode=ext&search=%20cara%20");
        // %20cara%20 decodes to the term with a space on each side. The single match on the first
        // user's full name shows that search trims the term and ignores case.
        Assert.Equal("Cara Diaz", (string)Assert.Single(body["data"]["extensions"].AsArray())["name"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/pbx/extensions?tenantCode=ext&shortCode=2001");
        // shortCode matches the extension number 2001.
        Assert.Equal(danExtension, (string)Assert.Single(body["data"]["extensions"].AsArray())["pbxExtensionId"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/pbx/extensions?tenantCode=ext&ids=nope,{danExtension}");
        // An unknown id in the comma-separated list is skipped rather than failing the request.
        Assert.Equal("2001", (string)Assert.Single(body["data"]["extensions"].AsArray())["extensionNumber"]);
    }

    /// <summary>
    /// Each row sends a filter value of x characters of the given length: 65 for search, 33 for
    /// shortCode. The test pins only that these lengths are refused, not the exact maximum of
    /// either filter.
    /// </summary>
    [Theory]
    [InlineData("search", 65)]
    [InlineData("shortCode", 33)]
    public async Task ListFiltersPastTheirLimitsAnswer400(string filter, int length)
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/pbx/extensions?tenantCode=ext&{filter}={new string('x', length)}");

        Assert.Equal(400, status);
        // The reply, read as a string, must name the offending filter so a caller can tell which
        // one was too long.
        Assert.Contains(filter, (string)body);
    }
}
