/*
 * Checks the gateway's HTTP contract for call distribution: queues and their members, live queue
 * statistics, ring groups, short-code mappings, and music-on-hold classes with their audio files.
 * Tests share the fixture's client and create the users they need through UserAsync. Each test
 * then feeds the returned ids into later calls, so steps inside a test must keep their order.
 * Several tests check that a delete is blocked while another record points at its target, and that
 * updates keep fields they did not send. Counts and list positions asserted here cover only the
 * tenant id each test uses.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>Queues, ring groups, short-code mappings and music on hold.</summary>
[Collection(GatewayCollection.Name)]
public class QueueAndGroupTests(GatewayFixture fixture)
{
    /// <summary>
    /// Every test in the collection shares this client through the fixture.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    /// <summary>A user with the extension number given; returns its user id.</summary>
    private async Task<string> UserAsync(string tenant, string first, string extension)
    {
        // Creates a user with a fixed last name, an email built from the first name and
        // createFlows false, so only the user and its chosen extension are made. The status is not
        // checked here; callers rely on their later asserts.
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxUser",
            new { pbxTenantId = tenant, firstName = first, lastName = "Agent", email = $"{first}@q.test", extensionNumber = extension, createFlows = false });
        return (string)body["data"]["pbxUserId"];
    }

    [Fact]
    public async Task QueuesAreCreatedReadFilteredUpdatedAndDeleted()
    {
        // Creates one queue with one member, given as a list of user ids, and membersCount echoes
        // that member.
        var ann = await UserAsync("t-q", "ann", "4000");
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue",
            new { pbxTenantId = "t-q", name = "Support", strategy = "ringall", shortCode = "600", memberPbxUserIds = new[] { ann } });
        Assert.Equal(200, status);
        var id = (string)body["data"]["pbxQueueId"];
        Assert.Equal(1, (int)body["data"]["queue"]["membersCount"]);
        // A second queue, created disabled, lets the enabled filter below be checked.
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-q", name = "Sales", enabled = false });

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}?pbxTenantId=t-q");
        Assert.Equal("ringall", (string)body["data"]["queue"]["strategy"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxQueue?pbxTenantId=t-q&enabled=true&includeStats=true");
        var queue = Assert.Single(body["data"]["queues"].AsArray());
        Assert.Equal(2, (int)queue["liveStats"]["callsWaiting"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxQueue?pbxTenantId=t-q&shortCode=600&search=supp");
        Assert.Equal(id, (string)Assert.Single(body["data"]["queues"].AsArray())["pbxQueueId"]);

        // A second user whose extension 4002 identifies the replacement member below.
        var bea = await UserAsync("t-q", "bea", "4002");
        (status, body) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxQueue/{id}", new { pbxTenantId = "t-q", ringTimeout = 25, members = new[] { new { pbxUserId = bea } } });
        Assert.Equal(200, status);
        // The PUT sends ringTimeout and a new members list. The name stays unchanged, and the
        // member list afterwards holds only the new user, so the sent list replaces the old
        // members rather than adding to them.
        Assert.Equal(25, (int)body["data"]["queue"]["ringTimeout"]);
        Assert.Equal("Support", (string)body["data"]["queue"]["name"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}/members?pbxTenantId=t-q");
        Assert.Equal("4002", (string)Assert.Single(body["data"]["members"].AsArray())["extensionNumber"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxQueue/{id}?pbxTenantId=t-q");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}?pbxTenantId=t-q");
        // After the delete, reading the queue answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task ATeamHasOneQueue()
    {
        // Two queues, Billing and Claims, under one tenant.
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-team", name = "Billing" });
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-team", name = "Claims" });
        var claims = (string)body["data"]["pbxQueueId"];

        var (status, answer) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-team", name = "billing" });
        // Creating billing while Billing exists gives 409 with TEAM_ALREADY_HAS_QUEUE, so queue
        // names are compared without regard to case.
        Assert.Equal(409, status);
        Assert.Equal("TEAM_ALREADY_HAS_QUEUE", (string)answer["error"]["errorCode"]);
        (status, answer) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxQueue/{claims}", new { pbxTenantId = "t-team", name = "Billing" });
        // Renaming Claims to an existing queue's name gives 409 with a different code,
        // QUEUE_TEAM_CONFLICT.
        Assert.Equal(409, status);
        Assert.Equal("QUEUE_TEAM_CONFLICT", (string)answer["error"]["errorCode"]);
    }

    [Fact]
    public async Task LiveStatsCallersAndAgentsComeFromTheStoreAndThePbxState()
    {
        // The two members are added in this order, and the agents list below is expected in the
        // same order.
        var idle = await UserAsync("t-live", "ida", "4000");
        var busy = await UserAsync("t-live", "bo", "4001");
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-live", name = "Support", memberPbxUserIds = new[] { idle, busy } });
        var id = (string)body["data"]["pbxQueueId"];

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}/live");
        var stats = body["data"]["liveStats"];
        // The five numbers are compared as one tuple: 2 callers waiting, longest wait 90, average
        // wait 60, one agent available and one in a call. None of them come from calls made in
        // this test.
        Assert.Equal((2, 90, 60, 1, 1), ((int)stats["callsWaiting"], (int)stats["longestWait"], (int)stats["avgWaitTime"], (int)stats["agentsAvailable"], (int)stats["agentsInCall"]));

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}/callers");
        // Callers come back in a fixed order, by number.
        Assert.Equal(["+15550101", "+15550102"], body["data"]["callers"].AsArray().Select(c => (string)c["callerNumber"]));
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{id}/agents");
        // Agent call states line up with the member order: the first user is Idle and the second
        // is InCall.
        Assert.Equal(["Idle", "InCall"], body["data"]["agents"].AsArray().Select(a => (string)a["callState"]));
    }

    [Fact]
    public async Task MembersAreReplacedListedAddedUpdatedPausedUnpausedAndRemoved()
    {
        // Two users with extensions 5000 and 5001, and a queue created with no members.
        var first = await UserAsync("t-mem", "fay", "5000");
        var second = await UserAsync("t-mem", "gus", "5001");
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-mem", name = "Members" });
        var queue = (string)body["data"]["pbxQueueId"];

        // member-replace sets the whole member list to the first user with penalty 2.
        var (status, replaced) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxQueue/{queue}/member-replace", new { pbxTenantId = "t-mem", members = new[] { new { pbxUserId = first, penalty = 2 } } });
        Assert.Equal(200, status);
        Assert.Equal("5000", (string)replaced["data"]["members"][0]["extensionNumber"]);
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxQueue/{queue}/members", new { pbxTenantId = "t-mem", pbxUserId = second });
        Assert.Equal(200, status);
        // Adding the second user returns its pbxMemberId, which the update, pause and delete
        // routes below take in their paths.
        var member = (string)body["data"]["member"]["pbxMemberId"];
        (status, _) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxQueue/{queue}/members", new { pbxTenantId = "t-mem", pbxUserId = "no-such-user" });
        // Adding an unknown user id is refused with 400.
        Assert.Equal(400, status);

        (_, body) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxQueue/{queue}/members/{member}?pbxTenantId=t-mem", new { penalty = 5 });
        // The member PUT carries only penalty in its body and takes the tenant from the query.
        Assert.Equal(5, (int)body["data"]["member"]["penalty"]);
        (_, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxQueue/{queue}/members/{member}/pause?pbxTenantId=t-mem", new { reason = "lunch" });
        // Pausing takes a reason in the body, and unpausing sends no body. Both return the member
        // with its new paused flag.
        Assert.True((bool)body["data"]["member"]["paused"]);
        (_, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxQueue/{queue}/members/{member}/unpause?pbxTenantId=t-mem");
        Assert.False((bool)body["data"]["member"]["paused"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxQueue/{queue}/members/{member}?pbxTenantId=t-mem");
        // Removing the second member leaves only the one set by member-replace, extension 5000.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxQueue/{queue}/members?pbxTenantId=t-mem");
        Assert.Equal("5000", (string)Assert.Single(body["data"]["members"].AsArray())["extensionNumber"]);
    }

    [Fact]
    public async Task RingGroupsAreCreatedReadListedUpdatedAndDeletedWithTheirMembers()
    {
        var first = await UserAsync("t-rg", "hal", "6000");
        var second = await UserAsync("t-rg", "ivy", "6001");
        // Ring group creation nests the group's fields under ringGroup and its members under
        // ringGroupMembers. The second group has no members and short code 700.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxRingGroup",
            new { pbxTenantId = "t-rg", ringGroup = new { name = "Front", strategy = "ringall", ringTimeout = 20 }, ringGroupMembers = new[] { new { pbxUserId = first } } });
        Assert.Equal(200, status);
        // The new id sits under data.ringGroup, while a queue's id sits directly under data.
        var id = (string)body["data"]["ringGroup"]["pbxRingGroupId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxRingGroup", new { pbxTenantId = "t-rg", ringGroup = new { name = "Back", shortCode = "700" } });

        (status, _) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxRingGroup/{id}/members", new { pbxTenantId = "t-rg", pbxUserId = second });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxRingGroup/{id}/members?pbxTenantId=t-rg");
        // Adding a member appends it: the list shows the original member first, then the added
        // one.
        Assert.Equal([first, second], body["data"]["members"].AsArray().Select(m => (string)m["pbxUserId"]));

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxRingGroup?pbxTenantId=t-rg&shortCode=700");
        // shortCode=700 picks the second group out of the two.
        Assert.Equal("Back", (string)Assert.Single(body["data"]["ringGroups"].AsArray())["name"]);
        (status, _) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxRingGroup/{id}", new { pbxTenantId = "t-rg", ringTimeout = 35 });
        // The PUT sends ringTimeout at the top level rather than nested. The read shows 35, while
        // the name and both members stay.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxRingGroup/{id}?pbxTenantId=t-rg");
        Assert.Equal((35, "Front", 2), ((int)body["data"]["ringGroup"]["ringTimeout"], (string)body["data"]["ringGroup"]["name"], (int)body["data"]["ringGroup"]["membersCount"]));

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxRingGroup/{id}?pbxTenantId=t-rg");
        // Deleting the group answers 200 with two members still attached.
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task ShortCodeMappingsAreCreatedFilteredAndDeleted()
    {
        // *97 maps to a voicemail target and *60 to a queue.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxShortCodeMapping", new { pbxTenantId = "t-sc", shortCode = "*97", targetType = "Voicemail", targetId = "vm-1" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["mapping"]["pbxMappingId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxShortCodeMapping", new { pbxTenantId = "t-sc", shortCode = "*60", targetType = "Queue", targetId = "queue-1" });
        (status, _) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxShortCodeMapping", new { pbxTenantId = "t-sc", shortCode = "*97", targetType = "Queue" });
        // A second *97 without a targetId is refused with 400. The test does not separate the
        // repeated code from the missing target as the cause.
        Assert.Equal(400, status);

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxShortCodeMapping?pbxTenantId=t-sc&targetType=queue");
        // targetType=queue matches the stored Queue, so this filter ignores case.
        Assert.Equal("*60", (string)Assert.Single(body["data"]["mappings"].AsArray())["shortCode"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxShortCodeMapping?pbxTenantId=t-sc");
        // Without filters, both mappings are counted.
        Assert.Equal(2, (int)body["data"]["totalCount"]);

        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxShortCodeMapping/{id}?pbxTenantId=t-sc");
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxShortCodeMapping?pbxTenantId=t-sc&shortCode=*97");
        // After the delete, filtering by *97 finds nothing.
        Assert.Empty(body["data"]["mappings"].AsArray());
    }

    /// <summary>
    /// Builds the multipart upload for music-on-hold files, labelled audio/mpeg and always for
    /// tenant t-mohf. Only the files test, which uses that tenant, calls it.
    /// </summary>
    private static MultipartFormDataContent Upload(string fileName, byte[] file)
    {
        var content = new ByteArrayContent(file);
        content.Headers.ContentType = new MediaTypeHeaderValue("audio/mpeg");
        return new MultipartFormDataContent { { new StringContent("t-mohf"), "PbxTenantId" }, { content, "AudioFile", fileName } };
    }

    [Fact]
    public async Task MohClassesAreCreatedReadListedUpdatedAndDeleted()
    {
        // Creates one class with alpha sort and a second created disabled, for the enabledOnly
        // filter.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxMoh", new { pbxTenantId = "t-moh", name = "Jazz", sort = "alpha" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["mohClass"]["pbxMohClassId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxMoh", new { pbxTenantId = "t-moh", name = "Quiet", enabled = false });

        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxMoh?pbxTenantId=t-moh&enabledOnly=true");
        // enabledOnly=true leaves only the enabled class.
        Assert.Equal("Jazz", (string)Assert.Single(body["data"]["mohClasses"].AsArray())["name"]);
        (status, _) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxMoh/{id}", new { pbxTenantId = "t-moh", description = "Smooth" });
        // The PUT sends only description, and the read shows the name kept.
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxMoh/{id}?pbxTenantId=t-moh");
        Assert.Equal(("Jazz", "Smooth"), ((string)body["data"]["mohClass"]["name"], (string)body["data"]["mohClass"]["description"]));

        (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxQueue", new { pbxTenantId = "t-moh", name = "On hold", mohClassId = id });
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxMoh/{id}?pbxTenantId=t-moh");
        // A queue that names the class blocks its delete with 409. Deleting that queue, by the id
        // from its create response, lets the class delete succeed.
        Assert.Equal(409, status);
        await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxQueue/{body["data"]["pbxQueueId"]}?pbxTenantId=t-moh");
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxMoh/{id}?pbxTenantId=t-moh");
        Assert.Equal(200, status);
    }

    [Fact]
    public async Task MohFilesAreUploadedReadUpdatedAndDeleted()
    {
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxMoh", new { pbxTenantId = "t-mohf", name = "Files" });
        // A class to hold the files in this test.
        var id = (string)body["data"]["mohClass"]["pbxMohClassId"];
        // Bytes used as MP3 content: 13 bytes starting with the ASCII tag ID3. The upload assert
        // compares their length with filesizeBytes.
        byte[] mp3 = [.. Encoding.ASCII.GetBytes("ID3"), 4, 0, 0, 0, 0, 0, 0, 1, 2, 3];

        var (status, uploaded) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxMoh/{id}/files/upload", Upload("song.mp3", mp3));
        Assert.Equal(200, status);
        // filesizeBytes must equal the uploaded length, 13.
        Assert.Equal(mp3.Length, (long)uploaded["data"]["file"]["filesizeBytes"]);
        var fileId = (string)uploaded["data"]["file"]["pbxFileId"];
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxMoh/{id}/files", new { pbxTenantId = "t-mohf", audioUrl = "https://audio.test/loop.wav?sig=abc" });
        Assert.Equal(200, status);
        // Adding by URL takes filename and formatOriginal from the URL's path, leaving out the
        // query string.
        Assert.Equal(("loop.wav", "wav"), ((string)body["data"]["file"]["filename"], (string)body["data"]["file"]["formatOriginal"]));
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxMoh/{id}/files", new { pbxTenantId = "t-mohf", audioFile = mp3 });
        Assert.Equal(200, status);
        // Bytes sent inside JSON with no name give a file whose filename is null.
        Assert.Null(body["data"]["file"]["filename"]);

        (status, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxMoh/{id}/files/upload", Upload("song.mp3", Encoding.ASCII.GetBytes("plain text")));
        Assert.Equal(400, status);
        // Text bytes under an .mp3 name and an audio/mpeg label are refused because of their
        // content.
        Assert.Contains("not valid MP3 audio", (string)body["error"]["details"]);
        (status, body) = await _client.SendAsync(HttpMethod.Post, $"api/v1/PbxMoh/{id}/files/upload", new MultipartFormDataContent { { new StringContent("t-mohf"), "PbxTenantId" } });
        Assert.Equal(400, status);
        // A form carrying only the tenant, with neither a file nor a URL, gets 400 with this exact
        // message.
        Assert.Equal("Either AudioFile or AudioUrl must be provided.", (string)body["error"]["details"]);

        (_, body) = await _client.SendAsync(HttpMethod.Put, $"api/v1/PbxMoh/{id}/files/{fileId}?pbxTenantId=t-mohf", new { enabled = false, displayOrder = 9 });
        // The file PUT takes enabled and displayOrder, with the tenant in the query. It echoes
        // displayOrder 9, and the read confirms enabled false.
        Assert.Equal(9, (int)body["data"]["file"]["displayOrder"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxMoh/{id}/files/{fileId}?pbxTenantId=t-mohf");
        Assert.False((bool)body["data"]["file"]["enabled"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxMoh/{id}/files/{fileId}?pbxTenantId=t-mohf");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"api/v1/PbxMoh/{id}/files/{fileId}?pbxTenantId=t-mohf");
        // After the delete, reading the file answers 400.
        Assert.Equal(400, status);
    }
}
