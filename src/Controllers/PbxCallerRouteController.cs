/*
 * Exposes PBX caller routes over HTTP with create, read, list, update and delete actions, using
 * the same pattern as the blacklist controller. Each action fills a request model from route,
 * query or body values and hands a lambda to ExecuteAsync. ExecuteAsync resolves an
 * ICallerRouteService through discovery for that request, runs the call with a context built from
 * the injected request data, and maps the outcome to a 200 or 400 result.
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
using cyvitix.telephony.contract.Models.CallerRoute;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// Controller for managing PBX caller routes
    /// </summary>
    [Authorize]
    public class PbxCallerRouteController : ApiController
    {
        /// <summary>
        /// Asked for a service instance on every request; a null answer is reported as
        /// ServiceNotAvaliableResponse instead of calling the action.
        /// </summary>
        private readonly IDiscoverableService<ICallerRouteService> _callerRouteDiscovery;
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxCallerRouteController> _logger;

        public PbxCallerRouteController(
            IDiscoverableService<ICallerRouteService> callerRouteDiscovery,
            ILogger<PbxCallerRouteController> logger,
            IRequestData requestData) : base(logger)
        {
            _callerRouteDiscovery = callerRouteDiscovery;
            _logger = logger;
            _requestData = requestData;
        }

        /// <summary>
        /// Only a 200 response type is declared for the actions in this controller, though
        /// ExecuteAsync can also return 400 for an error response or a caught exception.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(typeof(Models.GenericResponse<CreateCallerRouteResponse>), 200)]
        public async Task<IActionResult> Create(
            [FromBody] CreateCallerRouteRequest request,
            CancellationToken cancellationToken = default)
        {
            return await ExecuteAsync(
                service => service.CreateCallerRoute(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create caller route",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpGet("{routeId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<GetCallerRouteResponse>), 200)]
        public async Task<IActionResult> Get(
            [FromRoute] string routeId,
            [FromQuery] string pbxTenantId,
            CancellationToken cancellationToken = default)
        {
            // A route read is scoped by the route id from the path and the pbxTenantId query
            // value, which is null when omitted.
            var request = new GetCallerRouteRequest
            {
                PbxCallerRouteId = routeId,
                PbxTenantId = pbxTenantId
            };

            return await ExecuteAsync(
                service => service.GetCallerRoute(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get caller route",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Models.GenericResponse<GetAllCallerRoutesResponse>), 200)]
        public async Task<IActionResult> GetAll(
            [FromQuery] string pbxTenantId,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 20,
            [FromQuery] bool? enabled = null,
            CancellationToken cancellationToken = default)
        {
            // Defaults are page 1 and 20 per page with enabled left null, so GET
            // ?pbxTenantId=t1&page=2 sends Page 2, PageSize 20, Enabled null.
            var request = new GetAllCallerRoutesRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize,
                Enabled = enabled
            };

            return await ExecuteAsync(
                service => service.GetAllCallerRoutes(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to list caller routes",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpPut("{routeId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<UpdateCallerRouteResponse>), 200)]
        public async Task<IActionResult> Update(
            [FromRoute] string routeId,
            [FromBody] UpdateCallerRouteRequest request,
            CancellationToken cancellationToken = default)
        {
            // The route id from the path replaces any PbxCallerRouteId in the body, so the path
            // decides which route is updated.
            request.PbxCallerRouteId = routeId;

            return await ExecuteAsync(
                service => service.UpdateCallerRoute(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to update caller route",
                cancellationToken)
                .ConfigureAwait(false);
        }

        [HttpDelete("{routeId}")]
        [ProducesResponseType(typeof(Models.GenericResponse<DeleteCallerRouteResponse>), 200)]
        public async Task<IActionResult> Delete(
            [FromRoute] string routeId,
            [FromQuery] string pbxTenantId,
            [FromQuery] string tenantCode = null,
            CancellationToken cancellationToken = default)
        {
            // tenantCode is optional here and reaches the service as null when the query omits it.
            var request = new DeleteCallerRouteRequest
            {
                PbxCallerRouteId = routeId,
                PbxTenantId = pbxTenantId,
                TenantCode = tenantCode
            };

            return await ExecuteAsync(
                service => service.DeleteCallerRoute(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete caller route",
                cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same pipeline as the blacklist controller's ExecuteAsync, but bound to
        /// ICallerRouteService.
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            Func<ICallerRouteService, Task<Models.GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            try
            {
                var service = await _callerRouteDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (service == null)
                {
                    return FormatResponse(new ServiceNotAvaliableResponse("ICallerRouteService"));
                }

                var result = await action(service).ConfigureAwait(false);

                // Only an IsError of true yields 400; any other value returns 200, and both carry
                // the service's response as the body.
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is logged with the action's message and
                // answered with a 400 whose body is the string "<message>. <exception message>".
                _logger.LogError(ex, "{Message}", errorMessage);
                return BadRequest($"{errorMessage}. {ex.Message}");
            }
        }
    }
}
