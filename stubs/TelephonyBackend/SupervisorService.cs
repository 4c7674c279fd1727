// Stand-in telephony back end: supervisor configuration and extensions per tenant, and supervisor
// actions on the active calls of the PBX state file, each logged (ISupervisorService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Supervisor;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class SupervisorConfig : Record
{
    public SupervisorConfigDto Settings { get; set; }
}

public sealed class SupervisorExtension : Record
{
    public SupervisorExtensionDto Settings { get; set; }
}

public sealed class SupervisorLog : Record
{
    public SupervisorActionLogDto Entry { get; set; }
}

public sealed class SupervisorService(PbxStore store, PbxState state) : ISupervisorService
{
    private static readonly string[] JoinModes = ["listen", "whisper", "barge"];

    /// <summary>The defaults a tenant without a stored configuration has: supervision enabled, the DTO's own defaults beside.</summary>
    private static SupervisorConfigDto Defaults(string pbxTenantId) => new() { PbxTenantId = pbxTenantId, SupervisorEnabled = true };

    private SupervisorConfig StoredConfig(string pbxTenantId) => store.OfTenant<SupervisorConfig>(pbxTenantId).FirstOrDefault();

    private SupervisorConfigDto Config(string pbxTenantId) => StoredConfig(pbxTenantId)?.Settings ?? Defaults(pbxTenantId);

    /// <summary>Stores the settings sent over the tenant's current ones.</summary>
    private SupervisorConfigDto SaveConfig(object request, string pbxTenantId, string tenantCode)
    {
        var config = StoredConfig(pbxTenantId) ?? store.Add(new SupervisorConfig { PbxTenantId = pbxTenantId, TenantCode = tenantCode, Settings = Defaults(pbxTenantId) }, "supervisorconfig");
        Reply.Apply(request, config.Settings);
        config.Settings.PbxSupervisorConfigId = config.Id;
        config.Settings.CreatedAt = config.CreatedAt;
        config.Settings.UpdatedAt = config.UpdatedAt = DateTime.UtcNow;
        return config.Settings;
    }

    public Task<GenericResponse<CreateSupervisorConfigResponse>> CreateSupervisorConfig(CreateSupervisorConfigRequest request, CallContext context = default) =>
        string.IsNullOrWhiteSpace(request.PbxTenantId)
            ? Reply.Fail<CreateSupervisorConfigResponse>("INVALID_INPUT", "A supervisor configuration needs its tenant id.")
            : Reply.Ok(new CreateSupervisorConfigResponse { Config = SaveConfig(request, request.PbxTenantId, request.TenantCode), Success = true });

    public Task<GenericResponse<UpdateSupervisorConfigResponse>> UpdateSupervisorConfig(UpdateSupervisorConfigRequest request, CallContext context = default) =>
        Reply.Ok(new UpdateSupervisorConfigResponse { Config = SaveConfig(request, request.PbxTenantId, request.TenantCode), Success = true });

    public Task<GenericResponse<GetSupervisorConfigResponse>> GetSupervisorConfig(GetSupervisorConfigRequest request, CallContext context = default) =>
        Reply.Ok(new GetSupervisorConfigResponse { Config = Config(request.PbxTenantId) });

    public Task<GenericResponse<DeleteSupervisorConfigResponse>> DeleteSupervisorConfig(DeleteSupervisorConfigRequest request, CallContext context = default)
    {
        var config = StoredConfig(request.PbxTenantId);
        if (config != null)
            store.Table<SupervisorConfig>().TryRemove(config.Id, out _);
        return Reply.Ok(new DeleteSupervisorConfigResponse { Success = true, Message = "Supervisor configuration reset to the defaults." });
    }

    /// <summary>Stores the extension fields sent; the number and name come from the stored extension when not sent.</summary>
    private SupervisorExtensionDto SaveExtension(SupervisorExtension entry, object request)
    {
        Reply.Apply(request, entry.Settings);
        var extension = store.Find<Extension>(entry.Settings.PbxExtensionId);
        entry.Settings.Extension ??= extension?.Number;
        entry.Settings.ExtensionName ??= extension?.Name;
        entry.Settings.PbxSupervisorExtensionId = entry.Id;
        entry.Settings.PbxTenantId = entry.PbxTenantId;
        return entry.Settings;
    }

    public Task<GenericResponse<CreateSupervisorExtensionResponse>> CreateSupervisorExtension(CreateSupervisorExtensionRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.PbxExtensionId) && string.IsNullOrWhiteSpace(request.Extension))
            return Reply.Fail<CreateSupervisorExtensionResponse>("INVALID_INPUT", "A supervisor extension needs its extension id or number.");
        var entry = store.Add(new SupervisorExtension { PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Settings = new() }, "supervisor");
        return Reply.Ok(new CreateSupervisorExtensionResponse { Extension = SaveExtension(entry, request), Success = true });
    }

    public Task<GenericResponse<UpdateSupervisorExtensionResponse>> UpdateSupervisorExtension(UpdateSupervisorExtensionRequest request, CallContext context = default)
    {
        var entry = store.Find<SupervisorExtension>(request.PbxSupervisorExtensionId);
        return entry == null
            ? Reply.NotFound<UpdateSupervisorExtensionResponse>("Supervisor extension", request.PbxSupervisorExtensionId)
            : Reply.Ok(new UpdateSupervisorExtensionResponse { Extension = SaveExtension(entry, request), Success = true });
    }

    public Task<GenericResponse<GetSupervisorExtensionResponse>> GetSupervisorExtension(GetSupervisorExtensionRequest request, CallContext context = default)
    {
        var entry = store.Find<SupervisorExtension>(request.PbxSupervisorExtensionId);
        return entry == null
            ? Reply.NotFound<GetSupervisorExtensionResponse>("Supervisor extension", request.PbxSupervisorExtensionId)
            : Reply.Ok(new GetSupervisorExtensionResponse { Extension = entry.Settings });
    }

    public Task<GenericResponse<GetAllSupervisorExtensionsResponse>> GetAllSupervisorExtensions(GetAllSupervisorExtensionsRequest request, CallContext context = default)
    {
        var extensions = store.OfTenant<SupervisorExtension>(request.PbxTenantId).Select(e => e.Settings).ToList();
        return Reply.Ok(new GetAllSupervisorExtensionsResponse { Extensions = extensions, TotalCount = extensions.Count }, extensions.Count);
    }

    public Task<GenericResponse<DeleteSupervisorExtensionResponse>> DeleteSupervisorExtension(DeleteSupervisorExtensionRequest request, CallContext context = default) =>
        store.Table<SupervisorExtension>().TryRemove(request.PbxSupervisorExtensionId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteSupervisorExtensionResponse { Success = true, Message = "Supervisor extension removed." })
            : Reply.NotFound<DeleteSupervisorExtensionResponse>("Supervisor extension", request.PbxSupervisorExtensionId);

    private IEnumerable<SupervisorActionLogDto> Logs => store.Table<SupervisorLog>().Values.OrderBy(l => l.CreatedAt).Select(l => l.Entry);

    public Task<GenericResponse<GetSupervisorLogsResponse>> GetSupervisorLogs(GetSupervisorLogsRequest request, CallContext context = default)
    {
        var logs = Logs
            .Where(l => request.PbxTenantId == null || l.PbxTenantId == request.PbxTenantId)
            .Where(l => request.SupervisorExtension == null || l.SupervisorExtension == request.SupervisorExtension)
            .Where(l => request.AgentExtension == null || l.AgentExtension == request.AgentExtension)
            .Where(l => request.CdrId == null || l.CdrId == request.CdrId);
        var (items, total) = Reply.Page(logs, request.Page, request.PageSize);
        return Reply.Ok(new GetSupervisorLogsResponse { Logs = items, TotalCount = total, Page = request.Page, PageSize = request.PageSize }, total);
    }

    private List<ActiveCallDto> Calls(Func<ActiveCallDto, bool> filter)
    {
        lock (state.ActiveCalls)
            return state.ActiveCalls.Where(filter).ToList();
    }

    private ActiveCallDto FindCall(string callId) => Calls(c => c.ActiveCallId == callId || c.PbxCdrId == callId).FirstOrDefault();

    public Task<GenericResponse<GetActiveCallsResponse>> GetActiveCalls(GetActiveCallsRequest request, CallContext context = default)
    {
        var calls = Calls(c => (request.PbxTenantId == null || c.PbxTenantId == request.PbxTenantId)
            && (request.AgentExtension == null || c.AgentExtension == request.AgentExtension)
            && (request.CallState == null || Reply.Is(c.CallState, request.CallState))
            && (request.Direction == null || Reply.Is(c.Direction, request.Direction)));
        return Reply.Ok(new GetActiveCallsResponse { Calls = calls, TotalCount = calls.Count }, calls.Count);
    }

    public Task<GenericResponse<GetActiveCallResponse>> GetActiveCall(GetActiveCallRequest request, CallContext context = default)
    {
        var call = FindCall(request.CallId);
        return call == null ? Reply.NotFound<GetActiveCallResponse>("Active call", request.CallId) : Reply.Ok(new GetActiveCallResponse { Call = call });
    }

    public Task<GenericResponse<GetActiveCallsResponse>> GetActiveCallsWallboard(GetActiveCallsWallboardRequest request, CallContext context = default)
    {
        var calls = Calls(c => c.PbxTenantId == request.PbxTenantId);
        return Reply.Ok(new GetActiveCallsResponse { Calls = calls, TotalCount = calls.Count }, calls.Count);
    }

    private void Log(ActiveCallDto call, string supervisorExtension, string action)
    {
        var log = store.Add(new SupervisorLog
        {
            PbxTenantId = call.PbxTenantId,
            Entry = new SupervisorActionLogDto
            {
                PbxTenantId = call.PbxTenantId, ActiveCallId = call.ActiveCallId, CdrId = call.PbxCdrId, SupervisorExtension = supervisorExtension,
                AgentExtension = call.AgentExtension, Action = action, ActionTime = DateTime.UtcNow,
            },
        }, "log");
        log.Entry.PbxLogId = log.Id;
    }

    /// <summary>Joins a call that exists, in a mode the tenant's configuration allows.</summary>
    public Task<GenericResponse<SupervisorJoinCallResponse>> SupervisorJoinCall(SupervisorJoinCallRequest request, CallContext context = default)
    {
        var call = FindCall(request.CallId);
        if (call == null)
            return Reply.NotFound<SupervisorJoinCallResponse>("Active call", request.CallId);
        var mode = request.Mode?.ToLowerInvariant();
        if (!JoinModes.Contains(mode))
            return Reply.Fail<SupervisorJoinCallResponse>("INVALID_INPUT", $"Unknown supervisor mode '{request.Mode}'.");
        var config = Config(call.PbxTenantId);
        var allowed = config.SupervisorEnabled && mode switch { "listen" => config.ListenEnabled, "whisper" => config.WhisperEnabled, _ => config.BargeEnabled };
        if (!allowed)
            return Reply.Fail<SupervisorJoinCallResponse>("SUPERVISOR_MODE_DISABLED", $"Supervisor {mode} is turned off for this tenant.");
        Log(call, request.SupervisorExtension, mode);
        return Reply.Ok(new SupervisorJoinCallResponse
        {
            Result = new SupervisorActionResultDto
            {
                Success = true, Message = $"Supervisor {request.SupervisorExtension} joined call {request.CallId} ({mode}).",
                ActiveCallId = call.ActiveCallId, SupervisorChannel = $"PJSIP/{request.SupervisorExtension}-{mode}",
            },
        });
    }

    public Task<GenericResponse<SupervisorLeaveCallResponse>> SupervisorLeaveCall(SupervisorLeaveCallRequest request, CallContext context = default)
    {
        var call = FindCall(request.CallId);
        if (call == null)
            return Reply.NotFound<SupervisorLeaveCallResponse>("Active call", request.CallId);
        var joined = Logs.LastOrDefault(l => l.ActiveCallId == call.ActiveCallId && JoinModes.Contains(l.Action));
        Log(call, joined?.SupervisorExtension, "leave");
        return Reply.Ok(new SupervisorLeaveCallResponse
        {
            Result = new SupervisorActionResultDto { Success = true, Message = $"Supervisor left call {request.CallId}.", ActiveCallId = call.ActiveCallId },
        });
    }

    public Task<GenericResponse<GetActiveCallSupervisorLogResponse>> GetActiveCallSupervisorLog(GetActiveCallSupervisorLogRequest request, CallContext context = default)
    {
        var logs = Logs.Where(l => l.ActiveCallId == request.CallId || l.CdrId == request.CallId).ToList();
        return Reply.Ok(new GetActiveCallSupervisorLogResponse { Logs = logs, TotalCount = logs.Count }, logs.Count);
    }

    public Task<GenericResponse<TerminateActiveCallResponse>> TerminateActiveCall(TerminateActiveCallRequest request, CallContext context = default)
    {
        var call = FindCall(request.CallId);
        if (call == null)
            return Reply.NotFound<TerminateActiveCallResponse>("Active call", request.CallId);
        lock (state.ActiveCalls)
            state.ActiveCalls.Remove(call);
        Log(call, null, "terminate");
        return Reply.Ok(new TerminateActiveCallResponse
        {
            Result = new TerminateCallResultDto { Success = true, Message = $"Call {request.CallId} terminated.", TerminationId = store.NewId("termination") },
        });
    }
}
