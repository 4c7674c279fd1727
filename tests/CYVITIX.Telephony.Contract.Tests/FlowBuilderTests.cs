/*
 * Contract tests for the flow-builder HTTP API, sent through the gateway client that the shared
 * fixture provides. Most tests create flows, steps or whole definitions with POST, then read them
 * back through the list and get endpoints and check ids, ordering and argument values. Definition
 * builds the JSON payload for a full definition, and SaveAsync posts it and hands back the data
 * node, which holds the generated flow and step ids keyed by clientKey. Each test uses its own
 * pbxTenantId, and the filtered listings and counts it asserts depend on that. The last test
 * checks FlowDefinitionStepDto serialization directly and makes no HTTP call.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

[Collection(GatewayCollection.Name)]
public class FlowBuilderTests(GatewayFixture fixture)
{
    /// <summary>
    /// Route prefix for every flow-builder endpoint; it resolves against the client's BaseAddress,
    /// which is the gateway's URL.
    /// </summary>
    private const string Base = "api/v1/pbx/flow-builder";
    /// <summary>
    /// One client from the collection fixture, shared by every test in the collection, with its
    /// identity headers already set.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    /// <summary>
    /// Builds an anonymous definition payload whose root flow always has clientKey "root" and name
    /// "Main". The scope's uamRefType is fixed at 2, and the later queries that use
    /// uamRefType=User, scopeType=User or callingEntityType=2 find these flows. kind 1 needs
    /// timeRouting: the validation test shows kind 1 with no timeRouting fails with
    /// TIME_ROUTING_REQUIRED. kind 0 with a null timeRouting passes.
    /// </summary>
    private static object Definition(string tenant, string entityId, object rootSteps, object timeRouting = null, int kind = 0) => new
    {
        pbxTenantId = tenant, kind, timeRouting,
        root = new { clientKey = "root", name = "Main", steps = rootSteps },
        scope = new { uamRefType = 2, uamRefId = entityId },
    };

    /// <summary>
    /// Saves a definition, fails the test unless the status is 200, and returns the data node
    /// (rootPbxFlowId, flowIds and stepIds, the last two keyed by clientKey).
    /// </summary>
    private async Task<JsonNode> SaveAsync(object definition)
    {
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/definitions/save", definition);
        Assert.Equal(200, status);
        return body["data"];
    }

    [Fact]
    public async Task FlowsAreCreatedReadFilteredUpdatedAndDeleted()
    {
        // The generated id comes back under data.flow.pbxFlowId.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/flows", new { pbxTenantId = "t-fb", name = "Reception" });
        Assert.Equal(200, status);
        var id = (string)body["data"]["flow"]["pbxFlowId"];
        // A second, disabled flow is needed so that the enabled filter below has something to
        // exclude. Its own response is not checked.
        await _client.SendAsync(HttpMethod.Post, $"{Base}/flows", new { pbxTenantId = "t-fb", name = "Night", enabled = false });

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows?pbxTenantId=t-fb&enabled=false");
        // The enabled=false filter must return exactly one flow, "Night", so the enabled
        // "Reception" flow is left out.
        Assert.Equal("Night", (string)Assert.Single(body["data"]["flows"].AsArray())["name"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows?pbxTenantId=t-fb&search=recep&ids={id}");
        // The single match requires the lower-case fragment "recep" to find "Reception" while the
        // ids filter also applies.
        Assert.Equal(id, (string)Assert.Single(body["data"]["flows"].AsArray())["pbxFlowId"]);

        (status, _) = await _client.SendAsync(HttpMethod.Put, $"{Base}/flows/{id}", new { pbxTenantId = "t-fb", name = "Front desk" });
        Assert.Equal(200, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{id}?pbxTenantId=t-fb");
        Assert.Equal("Front desk", (string)body["data"]["flow"]["name"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/flows/{id}?pbxTenantId=t-fb");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{id}?pbxTenantId=t-fb");
        // A read of a deleted flow is answered with 400, not 404.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task StepsAreAddedListedUpdatedAndRemovedWithNormalizedArguments()
    {
        // Each step call below needs this flow's id in its route.
        var (_, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/flows", new { pbxTenantId = "t-fs", name = "Steps" });
        var flowId = (string)body["data"]["flow"]["pbxFlowId"];

        // The arguments are sent as JSON number and boolean values, not strings.
        var (status, step) = await _client.SendAsync(HttpMethod.Post, $"{Base}/flows/{flowId}/steps",
            new { pbxTenantId = "t-fs", priority = 2, application = "Dial", arguments = new { extension = "1000", timeout = 20, record = true } });
        Assert.Equal(200, status);
        // Step arguments come back as text: the number 20 becomes "20", and the boolean true
        // becomes "True" with a capital letter.
        Assert.Equal("20", (string)step["data"]["step"]["arguments"]["timeout"]);
        Assert.Equal("True", (string)step["data"]["step"]["arguments"]["record"]);
        var stepId = (string)step["data"]["step"]["pbxStepId"];
        // This step is added later but has a lower priority (1) than Dial (2).
        await _client.SendAsync(HttpMethod.Post, $"{Base}/flows/{flowId}/steps", new { pbxTenantId = "t-fs", priority = 1, application = "Voicemail" });

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{flowId}/steps?pbxTenantId=t-fs");
        // Steps are listed by priority, not by the order they were added: Voicemail (1) comes
        // before Dial (2).
        Assert.Equal(["Voicemail", "Dial"], body["data"]["steps"].AsArray().Select(s => (string)s["application"]));

        (status, body) = await _client.SendAsync(HttpMethod.Put, $"{Base}/flows/{flowId}/steps/{stepId}", new { pbxTenantId = "t-fs", enabled = false });
        Assert.Equal(200, status);
        Assert.False((bool)body["data"]["step"]["enabled"]);
        // The extension argument survives the partial update.
        Assert.Equal("1000", (string)body["data"]["step"]["arguments"]["extension"]);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/flows/{flowId}/steps/{stepId}?pbxTenantId=t-fs");
        Assert.Equal(200, status);
        (status, _) = await _client.SendAsync(HttpMethod.Delete, $"{Base}/flows/{flowId}/steps/{stepId}?pbxTenantId=t-fs");
        // A second delete of the same step answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task ApplicationsComeFromThePbxState()
    {
        // The applications come from the PbxState JSON in the fixture. enabled=true drops Agi, and
        // the order Voicemail, Dial follows displayOrder 1 and 2 rather than the order in the
        // file.
        var (status, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/applications?enabled=true");
        Assert.Equal(200, status);
        Assert.Equal(["Voicemail", "Dial"], body["data"]["applications"].AsArray().Select(a => (string)a["application"]));

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/applications/agi");
        // The lower-case "agi" finds the "Agi" entry, so lookup by application name ignores case.
        Assert.True((bool)body["data"]["application"]["requiresAgi"]);
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/applications/Fax");
        // Fax is not in the PBX state, so the lookup answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public async Task ASavedDefinitionBecomesItsFlowsAndKeepsTypedArguments()
    {
        // A real time group is created first, because timeRouting refers to it by id.
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new { pbxTenantId = "t-def", name = "Office" });
        var timeGroupId = (string)body["data"]["pbxTimeGroupId"];

        // The Dial step's arguments mix a boolean, a number and a string array to check how each
        // is stored. The match flow has no steps, and the no-match flow holds one Voicemail step.
        var saved = await SaveAsync(Definition("t-def", "user-def",
            new[] { new { clientKey = "dial", priority = 1, application = "Dial", arguments = new { supervisor = false, timeout = 20, departments = new[] { "sales", "it" } } } },
            new
            {
                timeGroupId,
                matchFlow = new { clientKey = "open", name = "Open", steps = Array.Empty<object>() },
                nomatchFlow = new { clientKey = "closed", name = "Closed", steps = new[] { new { priority = 1, application = "Voicemail" } } },
            }, kind: 1));
        var rootId = (string)saved["rootPbxFlowId"];
        // flowIds is keyed by clientKey, so the "root" entry equals rootPbxFlowId.
        Assert.Equal(rootId, (string)saved["flowIds"]["root"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{rootId}?pbxTenantId=t-def");
        var arguments = body["data"]["flow"]["steps"][0]["arguments"];
        // The root flow's first step is the Dial step whose id was returned under its clientKey
        // "dial".
        Assert.Equal((string)saved["stepIds"]["dial"], (string)body["data"]["flow"]["steps"][0]["pbxStepId"]);
        Assert.Equal("False", (string)arguments["supervisor"]);
        Assert.Equal("20", (string)arguments["timeout"]);
        // The array argument comes back as JSON text and must be parsed to recover ["sales",
        // "it"].
        Assert.Equal(["sales", "it"], JsonSerializer.Deserialize<string[]>((string)arguments["departments"]));
        // The saved root gains a second step carrying the timeGroupId argument, placed after the
        // Dial step.
        Assert.Equal(timeGroupId, (string)body["data"]["flow"]["steps"][1]["arguments"]["timeGroupId"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows?pbxTenantId=t-def&parentId={rootId}");
        // parentId finds the two flows generated from timeRouting ("Open" and "Closed") as
        // children of the root.
        Assert.Equal(2, (int)body["data"]["totalCount"]);
        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows?pbxTenantId=t-def&hideGenerated=true&uamRefType=User&uamRefId=user-def");
        // hideGenerated with the user scope leaves only the root flow.
        Assert.Equal(rootId, (string)Assert.Single(body["data"]["flows"].AsArray())["pbxFlowId"]);
        var (status, _) = await _client.SendAsync(HttpMethod.Delete, $"api/v1/PbxTimeGroup/{timeGroupId}?pbxTenantId=t-def");
        // The time group is still referenced by the saved flow, and deleting it answers 409.
        Assert.Equal(409, status);
    }

    [Fact]
    public async Task ValidationFindsTheFaultsOfADefinition()
    {
        // Each fault in this payload is deliberate. The root has an empty name and no clientKey,
        // Agi exists but is disabled in the PBX state, both steps use priority 1, and kind 1 has
        // no timeRouting.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/definitions/validate", new
        {
            pbxTenantId = "t-val", kind = 1,
            root = new { name = "", steps = new[] { new { priority = 1, application = "Agi" }, new { priority = 1, application = "Dial" } } },
        });
        Assert.Equal(200, status);
        // Validation reports faults with status 200 and isValid false; only save turns them into a
        // 400.
        Assert.False((bool)body["data"]["isValid"]);
        // The errors come back in this order. The disabled Agi application counts as
        // UNKNOWN_APPLICATION.
        Assert.Equal(["NAME_REQUIRED", "KEY_REQUIRED", "UNKNOWN_APPLICATION", "DUPLICATE_PRIORITY", "TIME_ROUTING_REQUIRED"],
            body["data"]["errors"].AsArray().Select(e => (string)e["code"]));
        // The third error (index 2) points at the first step's application with a dotted path plus
        // array index.
        Assert.Equal("root.steps[0].application", (string)body["data"]["errors"][2]["path"]);

        (_, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/definitions/validate", Definition("t-val", "u", new[] { new { priority = 1, application = "Dial" } }));
        // The Definition helper supplies a root name and clientKey and uses kind 0, so a step with
        // no clientKey and a unique priority passes.
        Assert.True((bool)body["data"]["isValid"]);
        Assert.Empty(body["data"]["errors"].AsArray());

        (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/definitions/save", Definition("t-val", "u", new[] { new { priority = 1, application = "Fax" } }));
        Assert.Equal(400, status);
        // Save rejects the unknown application with 400 and the error code under error.errorCode.
        Assert.Equal("INVALID_FLOW_DEFINITION", (string)body["error"]["errorCode"]);
    }

    [Fact]
    public async Task ReadinessReportsTheEntitysEntryAndHandoffFlows()
    {
        var (_, body) = await _client.SendAsync(HttpMethod.Post, "api/v1/PbxTimeGroup", new { pbxTenantId = "t-rdy", name = "Hours" });
        // The main flow has no steps; only the time routing gives it content.
        var saved = await SaveAsync(Definition("t-rdy", "user-rdy", Array.Empty<object>(), new
        {
            timeGroupId = (string)body["data"]["pbxTimeGroupId"],
            matchFlow = new { clientKey = "in", name = "In", steps = Array.Empty<object>() },
            nomatchFlow = new { clientKey = "out", name = "Out", steps = Array.Empty<object>() },
        }, kind: 1));

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/definitions/readiness?pbxTenantId=t-rdy&scopeType=User&entityId=user-rdy");
        var readiness = body["data"]["readiness"];
        Assert.True((bool)readiness["hasEntryFlow"]);
        Assert.Equal((string)saved["rootPbxFlowId"], (string)readiness["mainFlowId"]);
        // The handoff flow is the time routing's match flow, whose clientKey here is "in".
        Assert.Equal((string)saved["flowIds"]["in"], (string)readiness["handoffFlowId"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/definitions/readiness?pbxTenantId=t-rdy&scopeType=Role&entityId=user-rdy");
        // The same entity id under the Role scope has no entry flow.
        Assert.False((bool)body["data"]["readiness"]["hasEntryFlow"]);
    }

    [Fact]
    public async Task ReplacingADefinitionSwapsTheEntrysFlowsAndMovesItsNumbers()
    {
        // The first definition for this entity; its root id is the flow that the replacement must
        // remove.
        var old = await SaveAsync(Definition("t-rep", "user-rep", new[] { new { priority = 1, application = "Dial" } }));
        var oldId = (string)old["rootPbxFlowId"];
        await _client.SendAsync(HttpMethod.Post, "api/v1/PbxPhoneNumber", new { pbxTenantId = "t-rep", phoneNumber = "+15557001" });
        // The number is bound to the old root flow so that the replace call has a number to move.
        await _client.SendAsync(HttpMethod.Patch, "api/v1/PbxPhoneNumber/assign", new { pbxTenantId = "t-rep", phoneNumber = "+15557001", usedById = oldId, usedByType = "Flow", pbxFlowId = oldId });

        // The replace endpoint expects the definition nested under a "definition" property.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/definitions/replace",
            new { definition = Definition("t-rep", "user-rep", new[] { new { priority = 1, application = "Voicemail" } }) });

        Assert.Equal(200, status);
        var replaced = body["data"];
        Assert.Equal(oldId, (string)replaced["replacedMainFlowId"]);
        // The moved numbers are listed as plain strings.
        Assert.Equal(["+15557001"], replaced["reboundPhoneNumbers"].AsArray().Select(n => (string)n));
        (status, _) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{oldId}?pbxTenantId=t-rep");
        // The old main flow is deleted by the replacement.
        Assert.Equal(400, status);
        (_, body) = await _client.SendAsync(HttpMethod.Get, "api/v1/PbxPhoneNumber?pbxTenantId=t-rep");
        // The phone number now points at the new root flow.
        Assert.Equal((string)replaced["rootPbxFlowId"], (string)body["data"]["phoneNumbers"][0]["pbxFlowId"]);
    }

    [Fact]
    public async Task ADivertPutsItsStepFirstInTheCallingEntitysFlow()
    {
        var saved = await SaveAsync(Definition("t-div", "user-div", new[] { new { priority = 1, application = "Dial" } }));

        // callingEntityType 2 with id "user-div" matches the scope saved above, so the divert
        // finds that entity's main flow.
        var (status, body) = await _client.SendAsync(HttpMethod.Post, $"{Base}/divert/apply",
            new { pbxTenantId = "t-div", callingEntityType = 2, callingEntityId = "user-div", divertToType = 1, divertToId = "role-7" });
        Assert.Equal(200, status);
        Assert.Equal((string)saved["rootPbxFlowId"], (string)body["data"]["openFlowId"]);
        // The divert target id is echoed back as a step argument.
        Assert.Equal("role-7", (string)body["data"]["arguments"]["divertToId"]);

        (_, body) = await _client.SendAsync(HttpMethod.Get, $"{Base}/flows/{saved["rootPbxFlowId"]}/steps?pbxTenantId=t-div");
        // The Divert step goes ahead of the Dial step, even though Dial already had priority 1.
        Assert.Equal(["Divert", "Dial"], body["data"]["steps"].AsArray().Select(s => (string)s["application"]));
        (status, _) = await _client.SendAsync(HttpMethod.Post, $"{Base}/divert/apply",
            new { pbxTenantId = "t-div", callingEntityType = 2, callingEntityId = "nobody", divertToType = 1, divertToId = "role-7" });
        // A calling entity with no saved flow answers 400.
        Assert.Equal(400, status);
    }

    [Fact]
    public void StepArgumentsReadTypedValuesAsTextAndWriteThemBackTyped()
    {
        // Web defaults give camelCase property names and case-insensitive property matching, so
        // "arguments" binds to Arguments.
        var web = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        var step = JsonSerializer.Deserialize<FlowDefinitionStepDto>("""{"arguments":{"Flag":false,"n":7,"list":[1,"a"],"gone":null,"x":{"a":1}}}""", web);
        // Argument keys are matched without regard to case ("Flag" is read as "flag", "n" as "N"),
        // and values are read as text: false becomes "False" and 7 becomes "7".
        Assert.Equal("False", step.Arguments["flag"]);
        Assert.Equal("7", step.Arguments["N"]);
        // An array is kept as its raw JSON text, and a JSON null becomes an empty string.
        Assert.Equal("[1,\"a\"]", step.Arguments["list"]);
        Assert.Equal("", step.Arguments["gone"]);

        var json = JsonSerializer.Serialize(step, web);
        // Writing back restores the original key casing and the typed values: "False" returns as
        // the boolean false, and the list and the nested object x return as JSON rather than
        // strings.
        Assert.Contains("\"Flag\":false", json);
        Assert.Contains("\"list\":[1,\"a\"]", json);
        Assert.Contains("\"x\":{\"a\":1}", json);

        // An empty arguments dictionary is written as null, and an empty JSON object is read back
        // as null.
        Assert.Contains("\"arguments\":null", JsonSerializer.Serialize(new FlowDefinitionStepDto { Arguments = [] }, web));
        Assert.Null(JsonSerializer.Deserialize<FlowDefinitionStepDto>("""{"arguments":{}}""", web).Arguments);
        // These three values stay JSON strings on output: a decimal, a number with leading zeros,
        // and a boolean word with a leading space.
        var kept = JsonSerializer.Serialize(new FlowDefinitionStepDto { Arguments = new() { ["v"] = "1.5", ["zeros"] = "007", ["b"] = " true" } }, web);
        Assert.Contains("\"v\":\"1.5\"", kept);
        Assert.Contains("\"zeros\":\"007\"", kept);
        Assert.Contains("\"b\":\" true\"", kept);
    }
}
