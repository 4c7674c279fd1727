/*
 * Serves one authenticated GET that returns live calls and recent history for a tenant through a
 * discovered IPbxDashboardService. GetCalls builds the request, and ExecuteAsync resolves the
 * service on each request. It runs the call with the context from ConfigureCallContext and maps
 * the result to service unavailable, 400 or 200.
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
    /// Authenticated dashboard read-model for the Call History dashboard
    /// and any operator UI needing live calls and recent history in one
    /// round-trip.
    /// </summary>
    [Authorize]
    public class PbxDashboardController : ApiController
    {
        /// <summary>
        /// Resolved on each request in ExecuteAsync, where a null result becomes the
        /// service-unavailable response.
        /// </summary>
        private readonly IDiscoverableService<IPbxDashboardService> _dashboardDiscovery;
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxDashboardController> _logger;

        public PbxDashboardController(
            IDiscoverableService<IPbxDashboardService> dashboardDiscovery,
            ILogger<PbxDashboardController> logger,
            IRequestData requestData)
            : base(logger)
        {
            _dashboardDiscovery = dashboardDiscovery;
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// Get the dashboard calls view: live active calls plus recent
        /// CDR history, each limited by the given counts.
        /// </summary>
        [HttpGet("calls")]
        [ProducesResponseType(typeof(cyvitix.telephony.contract.Models.GenericResponse<cyvitix.telephony.contract.Models.Dashboard.GetDashboardCallsResponse>), 200)]
        public async Task<IActionResult> GetCalls(
            [FromQuery] string pbxTenantId,
            [FromQuery] int liveLimit = 10,
            [FromQuery] int recentLimit = 10,
            CancellationToken cancellationToken = default)
        {
            // Unlike the CDR endpoints, pbxTenantId is declared as string rather than string?.
            // liveLimit and recentLimit default to 10 each and are forwarded without range checks,
            // so liveLimit=0 reaches the service as 0.
            return await ExecuteAsync(svc => svc.GetDashboardCalls(new cyvitix.telephony.contract.Models.Dashboard.GetDashboardCallsRequest
            {
                PbxTenantId = pbxTenantId,
                LiveLimit = liveLimit,
                RecentLimit = recentLimit
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get dashboard calls", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same mapping as the CDR controller's helper. A null service gives the unavailable
        /// response, and an IsError of exactly true gives 400 with the body, while any other value
        /// gives 200. Any exception gives a logged 400 text such as "Failed to get dashboard calls.
        /// " followed by the exception message.
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            Func<IPbxDashboardService, Task<cyvitix.telephony.contract.Models.GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            try
            {
                var svc = await _dashboardDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (svc == null)
                {
                    return FormatResponse(new ServiceNotAvaliableResponse("IPbxDashboardService"));
                }

                var response = await action(svc).ConfigureAwait(false);
                if (response.IsError == true)
                {
                    return BadRequest(response);
                }

                return Ok(response);
            }
            catch (Exception ex)
            {
                // errorMessage is passed as the {Message} argument so its text is never treated as
                // a template.
                _logger.LogError(ex, "{Message}", errorMessage);
                return BadRequest(errorMessage + ". " + ex.Message);
            }
        }
    }
}
