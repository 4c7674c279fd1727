/*
 * Exposes PBX blacklist entries over HTTP in two families, caller entries and high-risk entries,
 * each with create, update, read, list and delete actions. Every action either receives a request
 * model in the body or builds one from route and query values, then hands a lambda to
 * ExecuteAsync. ExecuteAsync looks up an IBlacklistService through discovery for each call and
 * runs the lambda with a call context built from the injected request data and the cancellation
 * token. It then turns the service's GenericResponse into a 200 or 400 result. A missing service
 * and any thrown exception are also handled in that one place.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using cyvitix.telephony.contract.Models.Blacklist;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// Controller for managing PBX blacklist operations
    /// </summary>
    [Authorize]
    public class PbxBlacklistController : ApiController
    {
        /// <summary>
        /// Holds no service instance itself; ExecuteAsync asks it for one on every request, and a
        /// null answer means no instance was available.
        /// </summary>
        private readonly IDiscoverableService<IBlacklistService> _blacklistDiscovery;
        /// <summary>
        /// Per-request data passed to ConfigureCallContext inside each action's lambda, so the
        /// downstream call carries it together with the cancellation token.
        /// </summary>
        private readonly IRequestData _requestData;
        /// <summary>
        /// Kept alongside the base class's logger so ExecuteAsync can log a caught exception
        /// together with the action's fixed error message.
        /// </summary>
        private readonly ILogger<PbxBlacklistController> _logger;

        public PbxBlacklistController(
            IDiscoverableService<IBlacklistService> blacklistDiscovery,
            ILogger<PbxBlacklistController> logger,
            IRequestData requestData) : base(logger)
        {
            _blacklistDiscovery = blacklistDiscovery;
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// Forwards the body unchanged; whether the client gets 200 or 400 depends on the service's
        /// GenericResponse, as decided in ExecuteAsync.
        /// </summary>
        [HttpPost("callers")]
        [ProducesResponseType(typeof(Models.GenericResponse<CreateCallerBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<CreateCallerBlacklistResponse>), 400)]
        public async Task<IActionResult> CreateCaller(
            [FromBody] CreateCallerBlacklistRequest request,
            CancellationToken cancellationToken = default)
        {
            return await ExecuteAsync(
                service => service.CreateCallerBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create caller blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpPatch("callers/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<UpdateCallerBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<UpdateCallerBlacklistResponse>), 400)]
        public async Task<IActionResult> UpdateCaller(
            [FromRoute] string entryId,
            [FromBody] UpdateCallerBlacklistRequest request,
            CancellationToken cancellationToken = default)
        {
            // The entry id from the route overwrites any PbxBlacklistEntryId sent in the body, so
            // a body naming entry B sent to callers/A updates A.
            request.PbxBlacklistEntryId = entryId;
            return await ExecuteAsync(
                service => service.UpdateCallerBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to update caller blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpGet("callers/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<GetCallerBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<GetCallerBlacklistResponse>), 400)]
        public async Task<IActionResult> GetCaller(
            [FromRoute] string entryId,
            [FromQuery] string pbxTenantId,
            CancellationToken cancellationToken = default)
        {
            // A caller read is scoped by both the route's entry id and the pbxTenantId query
            // value; an omitted query value reaches the service as null.
            var request = new GetCallerBlacklistRequest
            {
                PbxBlacklistEntryId = entryId,
                PbxTenantId = pbxTenantId
            };

            return await ExecuteAsync(
                service => service.GetCallerBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get caller blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Lists caller entries one page at a time; page defaults to 1 and pageSize to 50, and
        /// neither is range-checked here, so zero or negative values go to the service as given.
        /// </summary>
        [HttpGet("callers")]
        [ProducesResponseType(typeof(Models.GenericResponse<GetAllCallerBlacklistsResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<GetAllCallerBlacklistsResponse>), 400)]
        public async Task<IActionResult> GetAllCallers(
            [FromQuery] string pbxTenantId,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            var request = new GetAllCallerBlacklistsRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize
            };

            return await ExecuteAsync(
                service => service.GetAllCallerBlacklists(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get all caller blacklist entries",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpDelete("callers/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<DeleteCallerBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<DeleteCallerBlacklistResponse>), 400)]
        public async Task<IActionResult> DeleteCaller(
            [FromRoute] string entryId,
            [FromQuery] string pbxTenantId,
            CancellationToken cancellationToken = default)
        {
            // Deletes by entry id within the tenant from the query string; unlike the high-risk
            // delete, no tenant code is sent.
            var request = new DeleteCallerBlacklistRequest
            {
                PbxBlacklistEntryId = entryId,
                PbxTenantId = pbxTenantId
            };

            return await ExecuteAsync(
                service => service.DeleteCallerBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete caller blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpPost("high-risk")]
        [ProducesResponseType(typeof(Models.GenericResponse<CreateHighRiskBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<CreateHighRiskBlacklistResponse>), 400)]
        public async Task<IActionResult> CreateHighRisk(
            [FromBody] CreateHighRiskBlacklistRequest request,
            CancellationToken cancellationToken = default)
        {
            // Same flow as CreateCaller, but routed to the service's high-risk create operation.
            return await ExecuteAsync(
                service => service.CreateHighRiskBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create high-risk blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpPut("high-risk/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<UpdateHighRiskBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<UpdateHighRiskBlacklistResponse>), 400)]
        public async Task<IActionResult> UpdateHighRisk(
            [FromRoute] string entryId,
            [FromBody] UpdateHighRiskBlacklistRequest request,
            CancellationToken cancellationToken = default)
        {
            // This update is a PUT while the caller update is a PATCH; in both, the route id
            // replaces the id in the body before the service call.
            request.PbxBlacklistEntryId = entryId;
            return await ExecuteAsync(
                service => service.UpdateHighRiskBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to update high-risk blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpGet("high-risk/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<GetHighRiskBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<GetHighRiskBlacklistResponse>), 400)]
        public async Task<IActionResult> GetHighRisk(
            [FromRoute] string entryId,
            CancellationToken cancellationToken = default)
        {
            // Only the entry id is sent; no tenant id is read from the query for a high-risk read.
            var request = new GetHighRiskBlacklistRequest
            {
                PbxBlacklistEntryId = entryId
            };

            return await ExecuteAsync(
                service => service.GetHighRiskBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get high-risk blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpGet("high-risk")]
        [ProducesResponseType(typeof(Models.GenericResponse<GetAllHighRiskBlacklistsResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<GetAllHighRiskBlacklistsResponse>), 400)]
        public async Task<IActionResult> GetAllHighRisk(
            [FromQuery] string pbxTenantId,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 20,
            [FromQuery] string direction = null,
            [FromQuery] bool? enabled = null,
            [FromQuery] bool includeSystem = true,
            CancellationToken cancellationToken = default)
        {
            // With the defaults, GET high-risk?pbxTenantId=t1&enabled=false sends Page 1, PageSize
            // 20, Enabled false, IncludeSystem true and a null Direction.
            var request = new GetAllHighRiskBlacklistsRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize,
                Direction = direction,
                Enabled = enabled,
                IncludeSystem = includeSystem
            };

            return await ExecuteAsync(
                service => service.GetAllHighRiskBlacklists(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get all high-risk blacklist entries",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpDelete("high-risk/{entryId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<DeleteHighRiskBlacklistResponse>), 200)]
        [ProducesResponseType(typeof(Models.GenericResponse<DeleteHighRiskBlacklistResponse>), 400)]
        public async Task<IActionResult> DeleteHighRisk(
            [FromRoute] string entryId,
            [FromQuery] string pbxTenantId,
            [FromQuery] string tenantCode,
            CancellationToken cancellationToken = default)
        {
            // The high-risk delete carries the tenant code as well as the PBX tenant id; both come
            // from the query and are null when omitted.
            var request = new DeleteHighRiskBlacklistRequest
            {
                PbxBlacklistEntryId = entryId,
                PbxTenantId = pbxTenantId,
                TenantCode = tenantCode
            };

            return await ExecuteAsync(
                service => service.DeleteHighRiskBlacklist(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete high-risk blacklist entry",
                cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Shared pipeline for every action: T is the payload type inside the service's
        /// GenericResponse, the lambda picks the service method, and errorMessage is used only when
        /// an exception is thrown.
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            Func<IBlacklistService, Task<Models.GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            try
            {
                // The service is resolved per call, so an unavailable instance is detected here on
                // each request rather than once at construction.
                var service = await _blacklistDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (service == null)
                {
                    // No instance: the base FormatResponse answers with
                    // ServiceNotAvaliableResponse and the action never runs, so
                    // ConfigureCallContext is not called either.
                    return FormatResponse(new ServiceNotAvaliableResponse("IBlacklistService"));
                }

                // The call context is built inside the lambda, so it is created only after a
                // service instance exists.
                var result = await action(service).ConfigureAwait(false);

                // IsError is compared to true, so any value other than true gives 200 with the
                // full GenericResponse; only true gives 400 with that same body.
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                // Every exception ends up here, including one raised by cancelling the token; the
                // {Message} placeholder records the fixed text as a structured log property.
                _logger.LogError(ex, "{Message}", errorMessage);
                // The 400 body is a plain string rather than a GenericResponse: an exception with
                // message Timeout while reading a caller entry gives "Failed to get caller
                // blacklist entry. Timeout".
                return BadRequest($"{errorMessage}. {ex.Message}");
            }
        }
    }
}
