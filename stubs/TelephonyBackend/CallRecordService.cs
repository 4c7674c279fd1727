// Stand-in telephony back end: the call records, live calls and presence of the PBX state file:
// call detail records (ICdrService), the dashboard (IPbxDashboardService) and presence of the
// stored extensions (IPresenceService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Cdr;
using cyvitix.telephony.contract.Models.Dashboard;
using cyvitix.telephony.contract.Models.Presence;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class CdrService(PbxState state) : ICdrService
{
    /// <summary>The tenant's records in a direction and start window (each left out when null), newest first.</summary>
    private IEnumerable<CdrDto> Records(string pbxTenantId, string direction, DateTime? startFrom, DateTime? startTo) =>
        state.CallRecords
            .Where(r => pbxTenantId == null || r.PbxTenantId == pbxTenantId)
            .Where(r => direction == null || Reply.Is(r.Direction, direction))
            .Where(r => startFrom == null || r.StartTime >= startFrom.Value.ToUniversalTime())
            .Where(r => startTo == null || r.StartTime <= startTo.Value.ToUniversalTime())
            .OrderByDescending(r => r.StartTime);

    public Task<GenericResponse<GetAllCdrResponse>> GetAllCdr(GetAllCdrRequest request, CallContext context = default)
    {
        var records = Records(request.PbxTenantId, request.Direction, request.StartFrom, request.StartTo)
            .Where(r => request.ClidIn == null || r.ClidIn?.Contains(request.ClidIn) == true)
            .Where(r => request.DnidIn == null || r.DnidIn?.Contains(request.DnidIn) == true)
            .Where(r => request.CallStatus == null || Reply.Is(r.CallStatus, request.CallStatus))
            .Where(r => request.MinDuration == null || r.Duration >= request.MinDuration)
            .Where(r => request.MaxDuration == null || r.Duration <= request.MaxDuration);
        var (items, total) = Reply.Page(records, request.Page, request.PageSize);
        return Reply.Ok(new GetAllCdrResponse { Records = items, TotalCount = total, Page = request.Page, PageSize = request.PageSize }, total);
    }

    public Task<GenericResponse<GetCdrResponse>> GetCdr(GetCdrRequest request, CallContext context = default) =>
        state.CallRecords.FirstOrDefault(r => r.PbxCdrId == request.PbxCdrId) is { } record
            ? Reply.Ok(new GetCdrResponse { Record = record })
            : Reply.NotFound<GetCdrResponse>("Call record", request.PbxCdrId);

    public Task<GenericResponse<GetCdrResponse>> GetCdrByCallUid(GetCdrByCallUidRequest request, CallContext context = default) =>
        state.CallRecords.FirstOrDefault(r => r.CallUid == request.CallUid) is { } record
            ? Reply.Ok(new GetCdrResponse { Record = record })
            : Reply.NotFound<GetCdrResponse>("Call record", request.CallUid);

    public Task<GenericResponse<GetCdrByLinkIdResponse>> GetCdrByLinkId(GetCdrByLinkIdRequest request, CallContext context = default)
    {
        var records = state.CallRecords.Where(r => r.LinkId == request.LinkId).OrderBy(r => r.StartTime).ToList();
        return Reply.Ok(new GetCdrByLinkIdResponse { Records = records }, records.Count);
    }

    /// <summary>Counts and durations of the records the window holds.</summary>
    public Task<GenericResponse<GetCdrSummaryResponse>> GetCdrSummary(GetCdrSummaryRequest request, CallContext context = default)
    {
        var records = Records(request.PbxTenantId, request.Direction, request.StartFrom, request.StartTo).ToList();
        var durations = records.Where(r => r.Duration != null).Select(r => r.Duration.Value).ToList();
        return Reply.Ok(new GetCdrSummaryResponse
        {
            Summary = new Dictionary<string, object>
            {
                ["totalCalls"] = records.Count,
                ["byDirection"] = records.GroupBy(r => r.Direction).ToDictionary(g => g.Key, g => g.Count()),
                ["byStatus"] = records.GroupBy(r => r.CallStatus ?? "unknown").ToDictionary(g => g.Key, g => g.Count()),
                ["totalDuration"] = durations.Sum(),
                ["averageDuration"] = durations.Count == 0 ? 0 : durations.Sum() / durations.Count,
                ["recorded"] = records.Count(r => r.IsRecorded == true),
            },
        });
    }
}

public sealed class PbxDashboardService(PbxState state) : IPbxDashboardService
{
    /// <summary>The tenant's active calls and its latest call records, each list capped by its limit.</summary>
    public Task<GenericResponse<GetDashboardCallsResponse>> GetDashboardCalls(GetDashboardCallsRequest request, CallContext context = default)
    {
        List<cyvitix.telephony.contract.Models.Supervisor.ActiveCallDto> live;
        lock (state.ActiveCalls)
            live = state.ActiveCalls.Where(c => c.PbxTenantId == request.PbxTenantId).OrderByDescending(c => c.StartTime).ToList();
        return Reply.Ok(new GetDashboardCallsResponse
        {
            ActiveCallCount = live.Count, LiveCalls = live.Take(Math.Max(request.LiveLimit, 0)).ToList(),
            RecentActivity = state.CallRecords.Where(r => r.PbxTenantId == request.PbxTenantId).OrderByDescending(r => r.StartTime)
                .Take(Math.Max(request.RecentLimit, 0)).ToList(),
        });
    }
}

public sealed class PresenceService(PbxStore store, PbxState state) : IPresenceService
{
    private static bool Online(ExtensionPresenceDto presence) => Reply.Is(presence.RegistrationState, "Registered");

    private static bool Available(ExtensionPresenceDto presence) => Online(presence) && !Reply.Is(presence.CallState, "InCall") && !Reply.Is(presence.CallState, "Ringing");

    /// <summary>The tenant's stored extensions, each with the state the PBX state file gives it, or none.</summary>
    private List<ExtensionPresenceDto> Presence(string tenantCode) =>
        store.OfTenant<Extension>(null, tenantCode).Select(extension =>
        {
            var known = state.PresenceOf(extension.Number);
            return new ExtensionPresenceDto
            {
                Extension = extension.Number, RegistrationState = known?.RegistrationState ?? string.Empty, CallState = known?.CallState ?? string.Empty,
                LastUpdated = known?.LastUpdated, Contact = known?.Contact, UserAgent = known?.UserAgent, KamailioNodeId = known?.KamailioNodeId,
                ExtensionName = extension.Name, UserName = store.Find<PbxUser>(extension.UserId)?.Name, EndpointType = known?.EndpointType,
            };
        }).ToList();

    public Task<GenericResponse<GetTenantPresenceResponse>> GetTenantPresence(GetTenantPresenceRequest request, CallContext context = default)
    {
        var extensions = Presence(request.TenantCode);
        var online = extensions.Count(Online);
        return Reply.Ok(new GetTenantPresenceResponse
        {
            Summary = new TenantPresenceSummaryDto
            {
                TenantCode = request.TenantCode, Total = extensions.Count, Online = online, Offline = extensions.Count - online,
                InCall = extensions.Count(p => Reply.Is(p.CallState, "InCall")), Available = extensions.Count(Available), Extensions = extensions,
            },
        });
    }

    public Task<GenericResponse<GetAvailableExtensionsResponse>> GetAvailableExtensions(GetAvailableExtensionsRequest request, CallContext context = default) =>
        Reply.Ok(new GetAvailableExtensionsResponse { Extensions = Presence(request.TenantCode).Where(Available).Select(p => p.Extension).ToList() });

    public Task<GenericResponse<GetExtensionPresenceResponse>> GetExtensionPresence(GetExtensionPresenceRequest request, CallContext context = default) =>
        Presence(request.TenantCode).FirstOrDefault(p => p.Extension == request.Extension) is { } presence
            ? Reply.Ok(new GetExtensionPresenceResponse { Presence = presence })
            : Reply.NotFound<GetExtensionPresenceResponse>("Extension", request.Extension);
}
