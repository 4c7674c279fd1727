/*
 * Exposes an authorised HTTP API for PBX call queues and their members: listing, reading,
 * creating, changing and deleting queues, reading live figures, callers and agents, and adding,
 * replacing, changing, pausing, unpausing and removing members. Each action builds or completes a
 * request object from its route, query and body values, then passes a lambda to ExecuteAsync.
 * ExecuteAsync resolves an IQueueService through discovery on every call, runs the lambda with a
 * call context built from the injected request data and the cancellation token, and maps the
 * result to 200, 400 or 409. Any thrown exception becomes a logged 400 carrying a text message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Queue;
using cyvitix.telephony.contract.Models.QueueMember;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// The attribute sits on the class, so under ASP.NET Core authorization every action here needs
    /// an authorised caller.
    /// </summary>
    [Authorize]
    public class PbxQueueController : ApiController
    {
        /// <summary>
        /// Holds the discovery handle, not the service itself; ExecuteAsync asks it for an
        /// IQueueService on each request, so the result can be null at that point.
        /// </summary>
        private readonly IDiscoverableService<IQueueService> _queueDiscovery;
        /// <summary>
        /// Handed to ConfigureCallContext inside every service lambda, so each downstream call gets
        /// a context built from the current request's data.
        /// </summary>
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxQueueController> _logger;

        public PbxQueueController(
            IDiscoverableService<IQueueService> queueDiscovery,
            ILogger<PbxQueueController> logger,
            IRequestData requestData
        ) : base(logger)
        {
            _queueDiscovery = queueDiscovery;
            // The same logger also goes to the base constructor; ExecuteAsync uses this field to
            // log exceptions.
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// The 409 response listed here comes from ExecuteAsync, which sends it when the service
        /// error code is in ConflictErrorCodes.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(typeof(GenericResponse<CreateQueueResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateQueueResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreateQueueResponse>), 409)]
        public async Task<IActionResult> Create([FromBody] CreateQueueRequest request, CancellationToken cancellationToken = default)
        {
            // The body is forwarded unchanged; no route value is merged into it, unlike the update
            // and member actions.
            return await ExecuteAsync(
                "Create",
                svc => svc.CreateQueue(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create queue",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet("{queueId}")]
        [ProducesResponseType(typeof(GenericResponse<GetQueueResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetQueueResponse>), 400)]
        public async Task<IActionResult> Get([FromRoute] string queueId, [FromQuery] string? pbxTenantId, CancellationToken cancellationToken = default)
        {
            // A missing pbxTenantId query value is passed on as null, and the service decides what
            // that means.
            var request = new GetQueueRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId };
            return await ExecuteAsync(
                "Get",
                svc => svc.GetQueue(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get queue",
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Paging defaults to page 1 with 50 items; this method does no range check, so values such
        /// as page=0 or pageSize=-1 reach the service unchanged.
        /// </summary>
        [HttpGet]
        [ProducesResponseType(typeof(GenericResponse<GetAllQueuesResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllQueuesResponse>), 400)]
        public async Task<IActionResult> GetAll(
            [FromQuery] string? pbxTenantId,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            [FromQuery] bool? enabled = null,
            [FromQuery] bool? includeStats = null,
            [FromQuery] string? search = null,
            [FromQuery] string? shortCode = null,
            [FromQuery] string[]? ids = null,
            CancellationToken cancellationToken = default)
        {
            // Runs before the service is resolved, so a rejected lookup returns 400 without any
            // discovery or service call, and the response body is the validation error itself.
            var lookupError = ListLookupQuery.Validate(search, shortCode, ids);
            if (lookupError != null) return BadRequest(lookupError);
            // Search and shortCode go through ListLookupQuery.Clean, and ids go through Normalize,
            // so the service receives the processed forms rather than the raw query strings.
            var request = new GetAllQueuesRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize,
                Enabled = enabled,
                IncludeStats = includeStats,
                Search = ListLookupQuery.Clean(search),
                ShortCode = ListLookupQuery.Clean(shortCode),
                Ids = ListLookupQuery.Normalize(ids)
            };
            return await ExecuteAsync(
                "GetAll",
                svc => svc.GetAllQueues(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get all queues",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPut("{queueId}")]
        [ProducesResponseType(typeof(GenericResponse<UpdateQueueResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateQueueResponse>), 400)]
        public async Task<IActionResult> Update([FromRoute] string queueId, [FromBody] UpdateQueueRequest request, CancellationToken cancellationToken = default)
        {
            // The route id overwrites any PbxQueueId sent in the body, so the URL always picks the
            // queue being updated.
            request.PbxQueueId = queueId;
            return await ExecuteAsync(
                "Update",
                svc => svc.UpdateQueue(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to update queue",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpDelete("{queueId}")]
        [ProducesResponseType(typeof(GenericResponse<DeleteQueueResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteQueueResponse>), 400)]
        public async Task<IActionResult> Delete([FromRoute] string queueId, [FromQuery] string? pbxTenantId, [FromQuery] string? tenantCode = null, CancellationToken cancellationToken = default)
        {
            // tenantCode is optional and, like pbxTenantId, is forwarded as null when absent.
            var request = new DeleteQueueRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId, TenantCode = tenantCode };
            return await ExecuteAsync(
                "Delete",
                svc => svc.DeleteQueue(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete queue",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet("{queueId}/live")]
        [ProducesResponseType(typeof(GenericResponse<GetQueueLiveResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetQueueLiveResponse>), 400)]
        public async Task<IActionResult> GetLive([FromRoute] string queueId, [FromQuery] string? pbxTenantId = null, CancellationToken cancellationToken = default)
        {
            // The request object is built inside the lambda, so it is only created once a service
            // has been resolved.
            return await ExecuteAsync(
                "GetLive",
                svc => svc.GetQueueLive(new GetQueueLiveRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get queue live stats",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet("{queueId}/callers")]
        [ProducesResponseType(typeof(GenericResponse<ListQueueCallersResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<ListQueueCallersResponse>), 400)]
        public async Task<IActionResult> ListCallers([FromRoute] string queueId, [FromQuery] string? pbxTenantId = null, CancellationToken cancellationToken = default)
        {
            // The pattern matches GetLive: route id and optional tenant are wrapped into the
            // request inside the lambda.
            return await ExecuteAsync(
                "ListCallers",
                svc => svc.ListQueueCallers(new ListQueueCallersRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to list queue callers",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet("{queueId}/agents")]
        [ProducesResponseType(typeof(GenericResponse<ListQueueAgentsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<ListQueueAgentsResponse>), 400)]
        public async Task<IActionResult> ListAgents([FromRoute] string queueId, [FromQuery] string? pbxTenantId = null, CancellationToken cancellationToken = default)
        {
            // The pattern matches ListCallers, with a different request type and service call.
            return await ExecuteAsync(
                "ListAgents",
                svc => svc.ListQueueAgents(new ListQueueAgentsRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to list queue agents",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPost("{queueId}/member-replace")]
        [ProducesResponseType(typeof(GenericResponse<ReplaceQueueMembersResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<ReplaceQueueMembersResponse>), 400)]
        public async Task<IActionResult> ReplaceMembers([FromRoute] string queueId, [FromBody] ReplaceQueueMembersRequest request, CancellationToken cancellationToken = default)
        {
            // As in Update, the route id overwrites the body's PbxQueueId before the replace call.
            request.PbxQueueId = queueId;
            return await ExecuteAsync(
                "ReplaceMembers",
                svc => svc.ReplaceQueueMembers(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to replace queue members",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet("{queueId}/members")]
        [ProducesResponseType(typeof(GenericResponse<ListQueueMembersResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<ListQueueMembersResponse>), 400)]
        public async Task<IActionResult> ListMembers([FromRoute] string queueId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
        {
            // Unlike the queue-level reads, pbxTenantId is declared here as a non-nullable string.
            var request = new ListQueueMembersRequest { PbxQueueId = queueId, PbxTenantId = pbxTenantId };
            return await ExecuteAsync(
                "ListMembers",
                svc => svc.ListQueueMembers(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to list queue members",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPost("{queueId}/members")]
        [ProducesResponseType(typeof(GenericResponse<AddQueueMemberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<AddQueueMemberResponse>), 400)]
        public async Task<IActionResult> AddMember([FromRoute] string queueId, [FromBody] AddQueueMemberRequest request, CancellationToken cancellationToken = default)
        {
            // The route queue id is written into the body request, so a body cannot add a member
            // to a different queue than the URL names.
            request.PbxQueueId = queueId;
            return await ExecuteAsync(
                "AddMember",
                svc => svc.AddQueueMember(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to add queue member",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPut("{queueId}/members/{memberId}")]
        [ProducesResponseType(typeof(GenericResponse<UpdateQueueMemberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateQueueMemberResponse>), 400)]
        public async Task<IActionResult> UpdateMember([FromRoute] string queueId, [FromRoute] string memberId, [FromQuery] string pbxTenantId, [FromBody] UpdateQueueMemberRequest request, CancellationToken cancellationToken = default)
        {
            // All three identifiers come from the URL and query and overwrite the matching body
            // fields. For example, PUT .../queues/q1/members/m7?pbxTenantId=t2 always targets q1,
            // m7 and t2.
            request.PbxQueueId = queueId;
            request.PbxMemberId = memberId;
            request.PbxTenantId = pbxTenantId;
            return await ExecuteAsync(
                "UpdateMember",
                svc => svc.UpdateQueueMember(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to update queue member",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpDelete("{queueId}/members/{memberId}")]
        [ProducesResponseType(typeof(GenericResponse<RemoveQueueMemberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<RemoveQueueMemberResponse>), 400)]
        public async Task<IActionResult> RemoveMember([FromRoute] string queueId, [FromRoute] string memberId, [FromQuery] string pbxTenantId, [FromQuery] string? tenantCode = null, CancellationToken cancellationToken = default)
        {
            // Every field comes from the route and query; this delete accepts no body.
            var request = new RemoveQueueMemberRequest { PbxQueueId = queueId, PbxMemberId = memberId, PbxTenantId = pbxTenantId, TenantCode = tenantCode };
            return await ExecuteAsync(
                "RemoveMember",
                svc => svc.RemoveQueueMember(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to remove queue member",
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The body is optional, so a client can pause a member with an empty POST.
        /// </summary>
        [HttpPost("{queueId}/members/{memberId}/pause")]
        [ProducesResponseType(typeof(GenericResponse<PauseQueueMemberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<PauseQueueMemberResponse>), 400)]
        public async Task<IActionResult> PauseMember([FromRoute] string queueId, [FromRoute] string memberId, [FromQuery] string pbxTenantId, [FromBody] PauseQueueMemberRequest? request = null, CancellationToken cancellationToken = default)
        {
            // With no body the parameter is null, so a default request is created here; without it
            // the three assignments below would throw NullReferenceException.
            request ??= new PauseQueueMemberRequest();
            request.PbxQueueId = queueId;
            request.PbxMemberId = memberId;
            request.PbxTenantId = pbxTenantId;
            return await ExecuteAsync(
                "PauseMember",
                svc => svc.PauseQueueMember(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to pause queue member",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPost("{queueId}/members/{memberId}/unpause")]
        [ProducesResponseType(typeof(GenericResponse<UnpauseQueueMemberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UnpauseQueueMemberResponse>), 400)]
        public async Task<IActionResult> UnpauseMember([FromRoute] string queueId, [FromRoute] string memberId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
        {
            // Unpausing takes no body, so the request holds only the three identifiers.
            var request = new UnpauseQueueMemberRequest { PbxQueueId = queueId, PbxMemberId = memberId, PbxTenantId = pbxTenantId };
            return await ExecuteAsync(
                "UnpauseMember",
                svc => svc.UnpauseQueueMember(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to unpause queue member",
                cancellationToken).ConfigureAwait(false);
        }

        // Error codes that are surfaced as 409 CONFLICT instead of 400.
        private static readonly System.Collections.Generic.HashSet<string> ConflictErrorCodes =
            new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
            {
                "TEAM_ALREADY_HAS_QUEUE",
                "QUEUE_TEAM_CONFLICT"
            };

        /// <summary>
        /// The check is case-insensitive, so "team_already_has_queue" also gives 409. A null error,
        /// or a code outside the set, returns false, and the caller then answers 400.
        /// </summary>
        private static bool IsConflict(CYVITIX.Service.Base.Models.GrpcError? error)
            => error is not null && ConflictErrorCodes.Contains(error.ErrorCode);

        /// <summary>
        /// Shared by every action. methodName and errorMessage are used only when an exception is
        /// caught. T is the response payload type, so each action's success and error bodies keep
        /// their own GenericResponse type.
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            string methodName,
            Func<IQueueService, Task<GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            // The try block covers resolution, the service call and result mapping, so failures in
            // any of them end in the same logged 400.
            try
            {
                // Resolving here rather than in the constructor means a service that becomes
                // available later is picked up on the next request.
                var svc = await _queueDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                // If no service is resolved, the action lambda never runs, and the response comes
                // from FormatResponse with a ServiceNotAvaliableResponse naming the interface.
                if (svc == null) return FormatResponse(new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse("IQueueService"), nameof(ExecuteAsync));

                // Calling the lambda is also when ConfigureCallContext runs, so the call context
                // is built only after a service is resolved.
                var result = await action(svc).ConfigureAwait(false);

                // IsError is nullable, and null counts as success, so a result with no flag set is
                // returned as 200.
                if (result.IsError ?? false)
                {
                    // Either way the whole GenericResponse is returned as the body; only the
                    // status code differs between conflict codes (409) and all other errors (400).
                    return IsConflict(result.Error) ? StatusCode(StatusCodes.Status409Conflict, result) : BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                // OperationCanceledException derives from Exception, so a cancelled request is
                // also caught here, logged as an error and answered with 400.
                _logger.LogError(ex, "[{Method}] {Message}", methodName, errorMessage);
                // The body is a plain string rather than a GenericResponse. For example, if
                // GetQueue throws with message "timeout", the text is "Failed to get queue.
                // timeout".
                return BadRequest(errorMessage + ". " + ex.Message);
            }
        }

    }

}
