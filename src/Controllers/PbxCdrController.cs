/*
 * Exposes read-only HTTP GET endpoints over call detail records. Each endpoint packs its route or
 * query values into a request object and hands a service call to ExecuteAsync. ExecuteAsync
 * resolves an ICdrService through discovery on every request, runs that call, and maps the outcome
 * to a service-unavailable response, a 400 for an error response or a thrown exception, or
 * otherwise a 200. The stored request data goes to every service call through
 * ConfigureCallContext, together with the request's cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// Authenticated read access to FreeSWITCH call detail records,
    /// with per-tenant scoping.
    ///
    /// Single-tenant callers omit pbxTenantId; multi-tenant callers
    /// pass pbxTenantId explicitly.
    /// </summary>
    [Authorize]
    public class PbxCdrController : ApiController
    {
        /// <summary>
        /// Queried on each request inside ExecuteAsync. The lookup may yield null, which
        /// ExecuteAsync turns into the service-unavailable response.
        /// </summary>
        private readonly IDiscoverableService<ICdrService> _cdrDiscovery;
        /// <summary>
        /// Per-request data that every endpoint passes to ConfigureCallContext when it builds the
        /// service call.
        /// </summary>
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxCdrController> _logger;

        public PbxCdrController(
            IDiscoverableService<ICdrService> cdrDiscovery,
            ILogger<PbxCdrController> logger,
            IRequestData requestData)
            : base(logger)
        {
            _cdrDiscovery = cdrDiscovery;
            // Kept alongside the base class's copy because ExecuteAsync logs its failures through
            // this field.
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// List CDR records with optional filters and pagination.
        /// </summary>
        [HttpGet]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Cdr.GetAllCdrResponse>), 200)]
        public async Task<IActionResult> GetAll(
            [FromQuery] string? pbxTenantId = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            [FromQuery] string? clidIn = null,
            [FromQuery] string? dnidIn = null,
            [FromQuery] string? direction = null,
            [FromQuery] string? callStatus = null,
            [FromQuery] DateTime? startFrom = null,
            [FromQuery] DateTime? startTo = null,
            [FromQuery] int? minDuration = null,
            [FromQuery] int? maxDuration = null,
            CancellationToken cancellationToken = default)
        {
            // Filters left null are forwarded as null, and page and pageSize default to 1 and 50
            // and are passed on without checks. The lambda body, including ConfigureCallContext,
            // runs only after ExecuteAsync has found a service.
            return await ExecuteAsync(svc => svc.GetAllCdr(new cyvitix.telephony.contract.Models.Cdr.GetAllCdrRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize,
                ClidIn = clidIn,
                DnidIn = dnidIn,
                Direction = direction,
                CallStatus = callStatus,
                StartFrom = startFrom,
                StartTo = startTo,
                MinDuration = minDuration,
                MaxDuration = maxDuration
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list CDR records", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>Get a single CDR record by its id.</summary>
        [HttpGet("{id}")]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Cdr.GetCdrResponse>), 200)]
        public async Task<IActionResult> Get(
            [FromRoute] string id,
            CancellationToken cancellationToken = default)
        {
            // The route id is forwarded as PbxCdrId with no tenant value, unlike GetAll and
            // GetSummary, which send pbxTenantId.
            return await ExecuteAsync(svc => svc.GetCdr(new cyvitix.telephony.contract.Models.Cdr.GetCdrRequest
            {
                PbxCdrId = id
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get CDR record", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Get a CDR record by callUid.
        /// </summary>
        [HttpGet("by-call-uid/{callUid}")]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Cdr.GetCdrResponse>), 200)]
        public async Task<IActionResult> GetByCallUid(
            [FromRoute] string callUid,
            CancellationToken cancellationToken = default)
        {
            // Same flow as Get, keyed by the call UID from the route instead of the record id.
            return await ExecuteAsync(svc => svc.GetCdrByCallUid(new cyvitix.telephony.contract.Models.Cdr.GetCdrByCallUidRequest
            {
                CallUid = callUid
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get CDR by call UID", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Get all CDR records sharing the link id given as the
        /// {linkId} route param.
        /// </summary>
        [HttpGet("by-link-id/{linkId}")]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Cdr.GetCdrByLinkIdResponse>), 200)]
        public async Task<IActionResult> GetByLinkId(
            [FromRoute] string linkId,
            CancellationToken cancellationToken = default)
        {
            // Forwards only the link id, and no paging fields are sent even though this returns a
            // set of records.
            return await ExecuteAsync(svc => svc.GetCdrByLinkId(new cyvitix.telephony.contract.Models.Cdr.GetCdrByLinkIdRequest
            {
                LinkId = linkId
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get CDR by link ID", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Get CDR summary statistics.
        /// </summary>
        [HttpGet("stats/summary")]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Cdr.GetCdrSummaryResponse>), 200)]
        public async Task<IActionResult> GetSummary(
            [FromQuery] string? pbxTenantId = null,
            [FromQuery] string? direction = null,
            [FromQuery] DateTime? startFrom = null,
            [FromQuery] DateTime? startTo = null,
            CancellationToken cancellationToken = default)
        {
            // Sends a subset of GetAll's filters: tenant, direction and the start-time window,
            // with no paging, number or duration filters.
            return await ExecuteAsync(svc => svc.GetCdrSummary(new cyvitix.telephony.contract.Models.Cdr.GetCdrSummaryRequest
            {
                PbxTenantId = pbxTenantId,
                Direction = direction,
                StartFrom = startFrom,
                StartTo = startTo
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get CDR summary", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Shared by all five endpoints. For example, if discovery returns null, the caller gets
        /// the service-unavailable response and action is skipped. If the service returns IsError
        /// true, the caller gets a 400 with the response body. If GetCdr throws with the message
        /// "timeout", the caller gets a 400 reading "Failed to get CDR record. timeout".
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            Func<ICdrService, Task<cyvitix.telephony.contract.Models.GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            try
            {
                var svc = await _cdrDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                // A null result means no ICdrService instance was obtained, and action is never
                // called.
                if (svc == null)
                {
                    return FormatResponse(new ServiceNotAvaliableResponse("ICdrService"));
                }

                var response = await action(svc).ConfigureAwait(false);
                // Compared with == true, so only an IsError of exactly true yields 400; any other
                // value returns the body with 200.
                if (response.IsError == true)
                {
                    return BadRequest(response);
                }

                return Ok(response);
            }
            catch (Exception ex)
            {
                // errorMessage goes in as a structured {Message} argument, not as the template, so
                // braces in it are not parsed as placeholders.
                _logger.LogError(ex, "{Message}", errorMessage);
                // The client gets a plain-text 400 made of errorMessage, a period and space, then
                // the exception's own message. This also covers exceptions thrown by discovery
                // itself.
                return BadRequest(errorMessage + ". " + ex.Message);
            }
        }
    }
}
