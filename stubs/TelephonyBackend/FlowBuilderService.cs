// Stand-in telephony back end: the flow builder (ICallFlowBuilderService): flows and steps, the
// applications of the PBX state file, and whole definitions saved as the flows they describe.
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.FlowBuilder;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class BuilderStep
{
    public string Id { get; set; }
    public int Priority { get; set; }
    public string Application { get; set; }
    public Dictionary<string, string> Arguments { get; set; }
    public string ConditionExpr { get; set; }
    public bool Enabled { get; set; } = true;
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
    public DateTime? UpdatedAt { get; set; }
}

public sealed class BuilderFlow : Record
{
    public string Name { get; set; }
    public string Description { get; set; }
    public bool Enabled { get; set; } = true;
    public string Context { get; set; }
    /// <summary>The node's client key, for flows a definition made.</summary>
    public string Key { get; set; }
    public string ParentId { get; set; }
    /// <summary>Made by the back end for a definition (time-routing branches), not by a person.</summary>
    public bool Generated { get; set; }
    public FlowDefinitionUamRefType? UamRefType { get; set; }
    public string UamRefId { get; set; }
    public List<BuilderStep> Steps { get; set; } = [];

    public override IEnumerable<string> References =>
        Steps.Where(step => step.Arguments != null).SelectMany(step => step.Arguments.Values);

    public FlowDto ToDto() => new()
    {
        PbxFlowId = Id, PbxTenantId = PbxTenantId, Name = Name, Description = Description, Enabled = Enabled,
        CreatedAt = CreatedAt, UpdatedAt = UpdatedAt, Steps = Steps.OrderBy(s => s.Priority).Select(s => ToDto(s)).ToList(),
    };

    public FlowStepDto ToDto(BuilderStep step) => new()
    {
        PbxStepId = step.Id, PbxFlowId = Id, Application = step.Application, Priority = step.Priority, Arguments = step.Arguments,
        ConditionExpr = step.ConditionExpr, Enabled = step.Enabled, CreatedAt = step.CreatedAt, UpdatedAt = step.UpdatedAt,
    };
}

public sealed class FlowBuilderService(PbxStore store, PbxState state) : ICallFlowBuilderService
{
    public const string TimeRoutingApplication = "GotoIfTime";
    public const string DivertApplication = "Divert";

    private static Dictionary<string, string> Normalize(Dictionary<string, object> arguments) =>
        arguments?.ToDictionary(a => a.Key, a => FlowDefinitionStepArgumentsNormalization.NormalizeObjectValue(a.Value), StringComparer.OrdinalIgnoreCase);

    public Task<GenericResponse<CreateFlowBuilderResponse>> CreateFlow(CreateFlowBuilderRequest request, CallContext context = default)
    {
        var flow = store.Add(new BuilderFlow
        {
            PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Name = request.Name, Description = request.Description,
            Enabled = request.Enabled ?? true, Context = request.Context,
        }, "flow");
        return Reply.Ok(new CreateFlowBuilderResponse { Flow = flow.ToDto(), Success = true });
    }

    public Task<GenericResponse<GetFlowBuilderResponse>> GetFlow(GetFlowBuilderRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        return flow == null ? Reply.NotFound<GetFlowBuilderResponse>("Flow", request.PbxFlowId) : Reply.Ok(new GetFlowBuilderResponse { Flow = flow.ToDto() });
    }

    public Task<GenericResponse<GetAllFlowsBuilderResponse>> GetAllFlows(GetAllFlowsBuilderRequest request, CallContext context = default)
    {
        var flows = store.OfTenant<BuilderFlow>(request.PbxTenantId)
            .Where(f => request.Enabled == null || f.Enabled == request.Enabled)
            .Where(f => request.UamRefType == null || f.UamRefType == request.UamRefType)
            .Where(f => request.UamRefId == null || f.UamRefId == request.UamRefId)
            .Where(f => request.Key == null || f.Key == request.Key)
            .Where(f => request.ParentId == null || f.ParentId == request.ParentId)
            .Where(f => Reply.Matches(request.Search, f.Name, f.Description))
            .Where(f => request.Ids == null || request.Ids.Contains(f.Id))
            .Where(f => request.HideGenerated != true || !f.Generated);
        var (items, total) = Reply.Page(flows, request.Page, request.PageSize);
        return Reply.Ok(new GetAllFlowsBuilderResponse
        {
            Flows = items.Select(f => f.ToDto()).ToList(), TotalCount = total, Page = request.Page, PageSize = request.PageSize,
        }, total);
    }

    public Task<GenericResponse<UpdateFlowBuilderResponse>> UpdateFlow(UpdateFlowBuilderRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        if (flow == null)
            return Reply.NotFound<UpdateFlowBuilderResponse>("Flow", request.PbxFlowId);
        flow.Name = string.IsNullOrEmpty(request.Name) ? flow.Name : request.Name;
        flow.Description = request.Description ?? flow.Description;
        flow.Enabled = request.Enabled ?? flow.Enabled;
        flow.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateFlowBuilderResponse { Flow = flow.ToDto(), Success = true });
    }

    public Task<GenericResponse<DeleteFlowBuilderResponse>> DeleteFlow(DeleteFlowBuilderRequest request, CallContext context = default)
    {
        return store.Table<BuilderFlow>().TryRemove(request.PbxFlowId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteFlowBuilderResponse { PbxFlowId = request.PbxFlowId, Success = true })
            : Reply.NotFound<DeleteFlowBuilderResponse>("Flow", request.PbxFlowId);
    }

    public Task<GenericResponse<ListFlowStepsResponse>> ListFlowSteps(ListFlowStepsRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        return flow == null ? Reply.NotFound<ListFlowStepsResponse>("Flow", request.PbxFlowId) : Reply.Ok(new ListFlowStepsResponse { Steps = flow.ToDto().Steps });
    }

    public Task<GenericResponse<CreateFlowStepResponse>> CreateFlowStep(CreateFlowStepRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        if (flow == null)
            return Reply.NotFound<CreateFlowStepResponse>("Flow", request.PbxFlowId);
        var step = new BuilderStep
        {
            Id = store.NewId("step"), Priority = request.Priority, Application = request.Application, Arguments = Normalize(request.Arguments),
            ConditionExpr = request.ConditionExpr, Enabled = request.Enabled ?? true,
        };
        flow.Steps.Add(step);
        return Reply.Ok(new CreateFlowStepResponse { Step = flow.ToDto(step), Success = true });
    }

    public Task<GenericResponse<UpdateFlowStepResponse>> UpdateFlowStep(UpdateFlowStepRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        var step = flow?.Steps.FirstOrDefault(s => s.Id == request.PbxStepId);
        if (step == null)
            return Reply.NotFound<UpdateFlowStepResponse>("Flow step", request.PbxStepId);
        step.Priority = request.Priority ?? step.Priority;
        step.Application = request.Application ?? step.Application;
        step.Arguments = Normalize(request.Arguments) ?? step.Arguments;
        step.ConditionExpr = request.ConditionExpr ?? step.ConditionExpr;
        step.Enabled = request.Enabled ?? step.Enabled;
        step.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateFlowStepResponse { Step = flow.ToDto(step), Success = true });
    }

    public Task<GenericResponse<DeleteFlowStepResponse>> DeleteFlowStep(DeleteFlowStepRequest request, CallContext context = default)
    {
        var flow = store.Find<BuilderFlow>(request.PbxFlowId);
        return flow != null && flow.Steps.RemoveAll(s => s.Id == request.PbxStepId) > 0
            ? Reply.Ok(new DeleteFlowStepResponse { PbxStepId = request.PbxStepId, Success = true })
            : Reply.NotFound<DeleteFlowStepResponse>("Flow step", request.PbxStepId);
    }

    public Task<GenericResponse<GetAllFlowApplicationsResponse>> GetAllApplications(GetAllFlowApplicationsRequest request, CallContext context = default)
    {
        var applications = state.Applications.Where(a => request.Enabled == null || a.Enabled == request.Enabled)
            .OrderBy(a => a.DisplayOrder ?? int.MaxValue).ToList();
        return Reply.Ok(new GetAllFlowApplicationsResponse { Applications = applications, TotalCount = applications.Count }, applications.Count);
    }

    public Task<GenericResponse<GetFlowApplicationResponse>> GetApplication(GetFlowApplicationRequest request, CallContext context = default)
    {
        var application = FindApplication(request.ApplicationName);
        return application == null
            ? Reply.NotFound<GetFlowApplicationResponse>("Application", request.ApplicationName)
            : Reply.Ok(new GetFlowApplicationResponse { Application = application });
    }

    private FlowApplicationDto FindApplication(string name) =>
        state.Applications.FirstOrDefault(a => Reply.Is(a.Application, name));

    public Task<GenericResponse<ValidateFlowDefinitionResponse>> ValidateFlowDefinition(SaveFlowDefinitionRequest request, CallContext context = default)
    {
        var errors = Validate(request);
        return Reply.Ok(new ValidateFlowDefinitionResponse { IsValid = errors.Count == 0, Errors = errors });
    }

    /// <summary>The nodes of a definition with their paths: the root, then the time-routing branches given inline.</summary>
    private static IEnumerable<(string Path, FlowDefinitionNodeDto Node)> Nodes(SaveFlowDefinitionRequest definition)
    {
        yield return ("root", definition.Root);
        if (definition.TimeRouting is { } routing)
        {
            if (routing.MatchFlowId == null)
                yield return ("timeRouting.matchFlow", routing.MatchFlow);
            if (routing.NomatchFlowId == null)
                yield return ("timeRouting.nomatchFlow", routing.NomatchFlow);
        }
    }

    private List<FlowDefinitionValidationError> Validate(SaveFlowDefinitionRequest definition)
    {
        var errors = new List<FlowDefinitionValidationError>();
        void Error(string code, string path, string message) => errors.Add(new() { Code = code, Path = path, Message = message });

        var clientKeys = new HashSet<string>();
        foreach (var (path, node) in Nodes(definition))
        {
            if (node == null)
            {
                Error("NODE_REQUIRED", path, "The flow is missing.");
                continue;
            }

            if (string.IsNullOrWhiteSpace(node.Name))
                Error("NAME_REQUIRED", $"{path}.name", "A flow needs a name.");
            if (node.PbxFlowId != null && store.Find<BuilderFlow>(node.PbxFlowId) == null)
                Error("FLOW_NOT_FOUND", $"{path}.pbxFlowId", $"Flow '{node.PbxFlowId}' does not exist.");
            if (node.PbxFlowId == null && string.IsNullOrWhiteSpace(node.ClientKey))
                Error("KEY_REQUIRED", path, "A new flow needs a client key.");
            if (node.ClientKey != null && !clientKeys.Add(node.ClientKey))
                Error("DUPLICATE_KEY", $"{path}.clientKey", $"Client key '{node.ClientKey}' is used twice.");

            var priorities = new HashSet<int>();
            for (var i = 0; i < node.Steps.Count; i++)
            {
                var step = node.Steps[i];
                var stepPath = $"{path}.steps[{i}]";
                if (string.IsNullOrWhiteSpace(step.Application))
                    Error("APPLICATION_REQUIRED", $"{stepPath}.application", "A step needs an application.");
                else if (FindApplication(step.Application) is not { Enabled: true })
                    Error("UNKNOWN_APPLICATION", $"{stepPath}.application", $"The PBX offers no enabled application '{step.Application}'.");
                if (!priorities.Add(step.Priority))
                    Error("DUPLICATE_PRIORITY", $"{stepPath}.priority", $"Priority {step.Priority} is used twice in this flow.");
            }
        }

        if (definition.Kind == FlowDefinitionKind.TimeRouted && definition.TimeRouting == null)
            Error("TIME_ROUTING_REQUIRED", "timeRouting", "A time-routed definition needs its time routing.");
        if (definition.TimeRouting is { } routing && store.Find<TimeGroup>(routing.TimeGroupId) == null)
            Error("TIME_GROUP_NOT_FOUND", "timeRouting.timeGroupId", $"Time group '{routing.TimeGroupId}' does not exist.");
        if (definition.Scope is { } scope && string.IsNullOrWhiteSpace(scope.UamRefId))
            Error("SCOPE_ID_REQUIRED", "scope.uamRefId", "A scope needs the id of its entity.");
        return errors;
    }

    /// <summary>The answer to a save or replace of a definition that validation refuses.</summary>
    private static Task<GenericResponse<T>> Refused<T>(List<FlowDefinitionValidationError> errors) =>
        Reply.Fail<T>("INVALID_FLOW_DEFINITION", string.Join(" ", errors.Select(e => $"{e.Path}: {e.Message}")));

    public Task<GenericResponse<SaveFlowDefinitionResponse>> SaveFlowDefinition(SaveFlowDefinitionRequest request, CallContext context = default)
    {
        var errors = Validate(request);
        if (errors.Count > 0)
            return Refused<SaveFlowDefinitionResponse>(errors);
        var saved = Save(request);
        return Reply.Ok(new SaveFlowDefinitionResponse
        {
            Success = true, RootPbxFlowId = saved.Root.Id, FlowIds = saved.FlowIds, StepIds = saved.StepIds, RootFlow = saved.Root.ToDto(),
        });
    }

    private (BuilderFlow Root, Dictionary<string, string> FlowIds, Dictionary<string, string> StepIds) Save(SaveFlowDefinitionRequest definition)
    {
        var flowIds = new Dictionary<string, string>();
        var stepIds = new Dictionary<string, string>();

        BuilderFlow SaveNode(FlowDefinitionNodeDto node, string parentId)
        {
            var flow = store.Find<BuilderFlow>(node.PbxFlowId) ?? store.Add(new BuilderFlow
            {
                PbxTenantId = definition.PbxTenantId, TenantCode = definition.TenantCode, Key = node.ClientKey,
                ParentId = parentId, Generated = parentId != null,
            }, "flow");
            flow.Name = node.Name;
            flow.Description = node.Description;
            flow.Enabled = node.Enabled ?? flow.Enabled;
            flow.UamRefType = definition.Scope?.UamRefType;
            flow.UamRefId = definition.Scope?.UamRefId;
            flow.Steps = node.Steps.Select(s => new BuilderStep
            {
                Id = s.PbxStepId ?? store.NewId("step"), Priority = s.Priority, Application = s.Application, Arguments = s.Arguments,
                ConditionExpr = s.ConditionExpr, Enabled = s.Enabled ?? true,
            }).ToList();
            if (node.ClientKey != null)
                flowIds[node.ClientKey] = flow.Id;
            foreach (var (step, saved) in node.Steps.Zip(flow.Steps))
            {
                if (step.ClientKey != null)
                    stepIds[step.ClientKey] = saved.Id;
            }

            return flow;
        }

        var root = SaveNode(definition.Root, null);
        if (definition.TimeRouting is { } routing)
        {
            var match = routing.MatchFlowId ?? SaveNode(routing.MatchFlow, root.Id).Id;
            var nomatch = routing.NomatchFlowId ?? SaveNode(routing.NomatchFlow, root.Id).Id;
            root.Steps.Add(new BuilderStep
            {
                Id = store.NewId("step"), Priority = root.Steps.Select(s => s.Priority).DefaultIfEmpty(0).Max() + 1, Application = TimeRoutingApplication,
                Arguments = new() { ["timeGroupId"] = routing.TimeGroupId, ["matchFlowId"] = match, ["nomatchFlowId"] = nomatch },
            });
        }

        return (root, flowIds, stepIds);
    }

    /// <summary>The entity's entry flow: its scoped flow with no parent.</summary>
    private BuilderFlow EntryFlow(string pbxTenantId, FlowDefinitionUamRefType type, string entityId) =>
        store.OfTenant<BuilderFlow>(pbxTenantId).LastOrDefault(f => f.UamRefType == type && f.UamRefId == entityId && f.ParentId == null);

    /// <summary>The entry flow, and the handoff flow that hangs under it.</summary>
    public Task<GenericResponse<GetEntityFlowReadinessResponse>> GetEntityFlowReadiness(GetEntityFlowReadinessRequest request, CallContext context = default)
    {
        var entry = EntryFlow(request.PbxTenantId, request.ScopeType, request.EntityId);
        var handoff = entry == null ? null : store.OfTenant<BuilderFlow>(request.PbxTenantId).FirstOrDefault(f => f.ParentId == entry.Id);
        return Reply.Ok(new GetEntityFlowReadinessResponse
        {
            Readiness = new EntityFlowReadinessDto
            {
                ScopeType = request.ScopeType, EntityId = request.EntityId, HasEntryFlow = entry != null, MainFlowId = entry?.Id,
                HasHandoffFlow = handoff != null, HandoffFlowId = handoff?.Id, HandoffParentId = handoff?.ParentId,
            },
        });
    }

    /// <summary>Saves the new definition, removes the entity's old entry flow and its branches, and moves the old flow's numbers.</summary>
    public Task<GenericResponse<ReplaceFlowDefinitionResponse>> ReplaceFlowDefinition(ReplaceFlowDefinitionRequest request, CallContext context = default)
    {
        var definition = request.Definition;
        var errors = Validate(definition);
        if (errors.Count > 0)
            return Refused<ReplaceFlowDefinitionResponse>(errors);
        var old = definition.Scope is { } scope ? EntryFlow(definition.PbxTenantId, scope.UamRefType, scope.UamRefId) : null;
        var saved = Save(definition);
        var rebound = new List<string>();
        if (old != null && old.Id != saved.Root.Id)
        {
            foreach (var flow in store.Table<BuilderFlow>().Values.Where(f => f.Id == old.Id || f.ParentId == old.Id).ToList())
                store.Table<BuilderFlow>().TryRemove(flow.Id, out _);
            foreach (var number in store.OfTenant<PhoneNumber>(definition.PbxTenantId).Where(p => p.FlowId == old.Id && request.RebindAssignedPhoneNumbers))
            {
                number.FlowId = saved.Root.Id;
                rebound.Add(number.Number);
            }
        }

        return Reply.Ok(new ReplaceFlowDefinitionResponse
        {
            Success = true, RootPbxFlowId = saved.Root.Id, FlowIds = saved.FlowIds, StepIds = saved.StepIds, RootFlow = saved.Root.ToDto(),
            ReplacedMainFlowId = old?.Id, ReboundPhoneNumberCount = rebound.Count, ReboundPhoneNumbers = rebound,
        });
    }

    /// <summary>Puts a divert step ahead of the calling entity's entry flow.</summary>
    public Task<GenericResponse<ApplyCallDivertResponse>> ApplyCallDivert(ApplyCallDivertRequest request, CallContext context = default)
    {
        var entry = EntryFlow(request.PbxTenantId, request.CallingEntityType, request.CallingEntityId);
        if (entry == null)
            return Reply.NotFound<ApplyCallDivertResponse>($"{request.CallingEntityType} entry flow", request.CallingEntityId);
        var step = new BuilderStep
        {
            Id = store.NewId("step"), Priority = entry.Steps.Select(s => s.Priority).DefaultIfEmpty(1).Min() - 1, Application = DivertApplication,
            Arguments = new() { ["divertToType"] = request.DivertToType.ToString(), ["divertToId"] = request.DivertToId },
        };
        entry.Steps.Add(step);
        entry.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new ApplyCallDivertResponse
        {
            Success = true, OpenFlowId = entry.Id, StepId = step.Id, Application = step.Application, Arguments = step.Arguments,
        });
    }
}
