/*
 * Exposes ring group and ring group member operations over HTTP to authenticated callers. Each
 * action builds a contract request from route, query and body values, then passes a lambda to
 * ExecuteAsync. ExecuteAsync resolves an IRingGroupService through discovery on every call and
 * runs the lambda with a call context built from the shared request data and the action's
 * cancellation token. It then maps the outcome to a 200, a 400 or a not-available reply. The three
 * injected dependencies are the only state, and actions only read them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RingGroup;
using cyvitix.telephony.contract.Models.RingGroupMember;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Applies to every action below, and none of them opts out with AllowAnonymous.
/// </summary>
[Authorize]
public class PbxRingGroupController : ApiController
{
    /// <summary>
    /// The controller keeps no resolved service instance, so each ExecuteAsync call uses whatever
    /// the discovery returns at that moment.
    /// </summary>
    private readonly IDiscoverableService<IRingGroupService> _ringGroupDiscovery;
    /// <summary>
    /// Per-request data that ConfigureCallContext combines with each action's cancellation token
    /// for every service call.
    /// </summary>
    private readonly IRequestData _requestData;
    /// <summary>
    /// Kept as well as being passed to the base constructor, so that ExecuteAsync can log failures
    /// with this controller's category.
    /// </summary>
    private readonly ILogger<PbxRingGroupController> _logger;

    public PbxRingGroupController(
        IDiscoverableService<IRingGroupService> ringGroupDiscovery,
        ILogger<PbxRingGroupController> logger,
        IRequestData requestData) : base(logger)
    {
        _ringGroupDiscovery = ringGroupDiscovery;
        _logger = logger;
        _requestData = requestData;
    }

    [HttpPost]
    [ProducesResponseType(typeof(GenericResponse<CreateRingGroupResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<CreateRingGroupResponse>), 400)]
    public async Task<IActionResult> Create(
        [FromBody] CreateRingGroupRequest request,
        CancellationToken cancellationToken = default)
    {
        // The body is forwarded exactly as bound, and the controller makes no checks of its own
        // before the service sees it.
        return await ExecuteAsync<CreateRingGroupResponse>(
            "Create",
            svc => svc.CreateRingGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to create ring group",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpGet("{ringGroupId}")]
    [ProducesResponseType(typeof(GenericResponse<GetRingGroupResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<GetRingGroupResponse>), 400)]
    public async Task<IActionResult> Get(
        [FromRoute] string ringGroupId,
        [FromQuery] string pbxTenantId,
        CancellationToken cancellationToken = default)
    {
        // Both identifiers come from the URL: a route segment r7 with ?pbxTenantId=t1 yields
        // PbxRingGroupId "r7" and PbxTenantId "t1".
        var request = new GetRingGroupRequest { PbxRingGroupId = ringGroupId, PbxTenantId = pbxTenantId };
        return await ExecuteAsync<GetRingGroupResponse>(
            "Get",
            svc => svc.GetRingGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get ring group",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpGet]
    [ProducesResponseType(typeof(GenericResponse<GetAllRingGroupsResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<GetAllRingGroupsResponse>), 400)]
    public async Task<IActionResult> GetAll(
        [FromQuery] string pbxTenantId,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 50,
        [FromQuery] bool? enabled = null,
        [FromQuery] string? search = null,
        [FromQuery] string? shortCode = null,
        [FromQuery] string[]? ids = null,
        CancellationToken cancellationToken = default)
    {
        // Filter checks run before any service lookup: a non-null problem returns 400 with that
        // problem as the body, so a rejected filter never reaches discovery or the service.
        var problem = ListLookupQuery.Validate(search, shortCode, ids);
        if (problem != null) return BadRequest(problem);

        // page and pageSize pass through as given (1 and 50 when omitted) and are not clamped
        // here. The text filters are cleaned and ids normalized only after Validate has accepted
        // the raw values.
        var request = new GetAllRingGroupsRequest
        {
            PbxTenantId = pbxTenantId,
            Page = page,
            PageSize = pageSize,
            Enabled = enabled,
            Search = ListLookupQuery.Clean(search),
            ShortCode = ListLookupQuery.Clean(shortCode),
            Ids = ListLookupQuery.Normalize(ids)
        };
        return await ExecuteAsync<GetAllRingGroupsResponse>(
            "GetAll",
            svc => svc.GetAllRingGroups(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get all ring groups",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpPut("{ringGroupId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateRingGroupResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<UpdateRingGroupResponse>), 400)]
    public async Task<IActionResult> Update(
        [FromRoute] string ringGroupId,
        [FromBody] UpdateRingGroupRequest request,
        CancellationToken cancellationToken = default)
    {
        // The route id overwrites any PbxRingGroupId in the body, so PUT on r7 with a body naming
        // r9 updates r7.
        request.PbxRingGroupId = ringGroupId;
        return await ExecuteAsync<UpdateRingGroupResponse>(
            "Update",
            svc => svc.UpdateRingGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to update ring group",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpDelete("{ringGroupId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteRingGroupResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<DeleteRingGroupResponse>), 400)]
    public async Task<IActionResult> Delete(
        [FromRoute] string ringGroupId,
        [FromQuery] string pbxTenantId,
        [FromQuery] string? tenantCode = null,
        CancellationToken cancellationToken = default)
    {
        // The tenant id from the query is required by the request shape, and tenantCode stays null
        // when the query omits it.
        var request = new DeleteRingGroupRequest
        {
            PbxRingGroupId = ringGroupId,
            PbxTenantId = pbxTenantId,
            TenantCode = tenantCode
        };
        return await ExecuteAsync<DeleteRingGroupResponse>(
            "Delete",
            svc => svc.DeleteRingGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete ring group",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpGet("{ringGroupId}/members")]
    [ProducesResponseType(typeof(GenericResponse<ListRingGroupMembersResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<ListRingGroupMembersResponse>), 400)]
    public async Task<IActionResult> ListMembers(
        [FromRoute] string ringGroupId,
        [FromQuery] string pbxTenantId,
        CancellationToken cancellationToken = default)
    {
        // Members are looked up by the route's group id within the query's tenant; this endpoint
        // takes no paging or filter parameters.
        var request = new ListRingGroupMembersRequest
        {
            PbxRingGroupId = ringGroupId,
            PbxTenantId = pbxTenantId
        };
        return await ExecuteAsync<ListRingGroupMembersResponse>(
            "ListMembers",
            svc => svc.ListRingGroupMembers(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list ring group members",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpPost("{ringGroupId}/members")]
    [ProducesResponseType(typeof(GenericResponse<AddRingGroupMemberResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<AddRingGroupMemberResponse>), 400)]
    public async Task<IActionResult> AddMember(
        [FromRoute] string ringGroupId,
        [FromBody] AddRingGroupMemberRequest request,
        CancellationToken cancellationToken = default)
    {
        // As in Update, the route id wins over any group id sent in the body.
        request.PbxRingGroupId = ringGroupId;
        return await ExecuteAsync<AddRingGroupMemberResponse>(
            "AddMember",
            svc => svc.AddRingGroupMember(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to add ring group member",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Shared pipeline behind every action. methodName and errorMessage feed only the log entry and
    /// the failure text, and action is the single service call to run once a service is found.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(
        string methodName,
        Func<IRingGroupService, Task<GenericResponse<T>>> action,
        string errorMessage,
        CancellationToken cancellationToken)
    {
        try
        {
            // Discovery happens inside the try, so a failure during lookup is logged and answered
            // like a failure in the service call itself.
            var service = await _ringGroupDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (service == null)
            {
                // When no service is available the action lambda is never invoked, and the reply
                // comes from FormatResponse with a response naming the missing interface.
                return FormatResponse(new ServiceNotAvaliableResponse("IRingGroupService"), "ExecuteAsync");
            }
            var response = await action(service).ConfigureAwait(false);

            // Comparing with true treats a null IsError as success. An error response is returned
            // whole as the 400 body, so the service's own error details reach the caller.
            if (response.IsError == true)
            {
                return BadRequest(response);
            }

            return Ok(response);
        }
        catch (Exception ex)
        {
            // This also catches an OperationCanceledException thrown once the token fires, so
            // cancellation ends as a logged 400 as well.
            _logger.LogError(ex, "[{Method}] {Message}", methodName, errorMessage);
            // Unlike the other 400s this body is a plain string rather than a GenericResponse, for
            // example "Failed to delete ring group. Timeout" when the exception message is
            // "Timeout".
            return BadRequest($"{errorMessage}. {ex.Message}");
        }
    }
}
