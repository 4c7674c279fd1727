// Stand-in telephony back end: caller routes, which send calls matching caller-id and dialled
// number patterns to a flow (ICallerRouteService).
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.CallerRoute;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class CallerRoute : Record
{
    public CallerRouteDto Settings { get; set; }

    public override IEnumerable<string> References => [Settings.FlowId];
}

public sealed class CallerRouteService(PbxStore store) : ICallerRouteService
{
    public Task<GenericResponse<CreateCallerRouteResponse>> CreateCallerRoute(CreateCallerRouteRequest request, CallContext context = default)
    {
        if (string.IsNullOrWhiteSpace(request.FlowId))
            return Reply.Fail<CreateCallerRouteResponse>("INVALID_INPUT", "A caller route needs the flow it sends calls to.");
        var route = store.Add(new CallerRoute { PbxTenantId = request.PbxTenantId, TenantCode = request.TenantCode, Settings = Reply.Apply(request, new CallerRouteDto { Enabled = true }) }, "callerroute");
        route.Settings.PbxCallerRouteId = route.Id;
        route.Settings.CreatedAt = route.CreatedAt;
        return Reply.Ok(new CreateCallerRouteResponse { CallerRoute = route.Settings, Success = true });
    }

    /// <summary>A full replacement: each setting takes the value sent, null included; an empty name or flow keeps the current one.</summary>
    public Task<GenericResponse<UpdateCallerRouteResponse>> UpdateCallerRoute(UpdateCallerRouteRequest request, CallContext context = default)
    {
        var route = store.Find<CallerRoute>(request.PbxCallerRouteId);
        if (route == null)
            return Reply.NotFound<UpdateCallerRouteResponse>("Caller route", request.PbxCallerRouteId);
        route.Settings = Reply.Apply(request, new CallerRouteDto
        {
            PbxCallerRouteId = route.Id, PbxTenantId = route.PbxTenantId, Name = route.Settings.Name, FlowId = route.Settings.FlowId, CreatedAt = route.CreatedAt,
        });
        route.Settings.UpdatedAt = route.UpdatedAt = DateTime.UtcNow;
        return Reply.Ok(new UpdateCallerRouteResponse { CallerRoute = route.Settings, Success = true });
    }

    public Task<GenericResponse<GetCallerRouteResponse>> GetCallerRoute(GetCallerRouteRequest request, CallContext context = default)
    {
        var route = store.Find<CallerRoute>(request.PbxCallerRouteId);
        return route == null ? Reply.NotFound<GetCallerRouteResponse>("Caller route", request.PbxCallerRouteId) : Reply.Ok(new GetCallerRouteResponse { CallerRoute = route.Settings });
    }

    /// <summary>The tenant's routes in priority order.</summary>
    public Task<GenericResponse<GetAllCallerRoutesResponse>> GetAllCallerRoutes(GetAllCallerRoutesRequest request, CallContext context = default)
    {
        var routes = store.OfTenant<CallerRoute>(request.PbxTenantId).Select(r => r.Settings)
            .Where(r => request.Enabled == null || (r.Enabled ?? true) == request.Enabled)
            .OrderBy(r => r.Priority ?? int.MaxValue);
        var (items, total) = Reply.Page(routes, request.Page, request.PageSize);
        return Reply.Ok(new GetAllCallerRoutesResponse
        {
            CallerRoutes = items, TotalCount = total, Page = request.Page, PageSize = request.PageSize, PbxTenantId = request.PbxTenantId,
        }, total);
    }

    public Task<GenericResponse<DeleteCallerRouteResponse>> DeleteCallerRoute(DeleteCallerRouteRequest request, CallContext context = default) =>
        store.Table<CallerRoute>().TryRemove(request.PbxCallerRouteId ?? string.Empty, out _)
            ? Reply.Ok(new DeleteCallerRouteResponse { Success = true })
            : Reply.NotFound<DeleteCallerRouteResponse>("Caller route", request.PbxCallerRouteId);
}
