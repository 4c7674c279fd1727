/*
 * Serves read-only presence queries: the available extensions of a tenant, the presence of one
 * extension, and the presence of a tenant. Each action packs route values into a request object
 * and passes a lambda to ExecuteAsync. ExecuteAsync resolves an IPresenceService through discovery
 * and runs the call with a context built from the request data and cancellation token. It then
 * maps the result to 200 or 400.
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
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Presence;

namespace cyvitix.telephony.contract.Controllers;

[Authorize]
public class PbxPresenceController : ApiController
{
    /// <summary>
    /// This is a discovery handle queried per request, so each call resolves the presence service
    /// afresh.
    /// </summary>
    private readonly IDiscoverableService<IPresenceService> _presenceDiscovery;
    private readonly IRequestData                         _requestData;

    public PbxPresenceController(
        IDiscoverableService<IPresenceService> presenceDiscovery, 
        ILogger<PbxPresenceController>         logger,
        IRequestData                             requestData) : base(
        logger)
    {
        _presenceDiscovery = presenceDiscovery;
        // ExecuteAsync logs failures through this field, not through the base class.
        _logger             = logger;
        _requestData        = requestData;
    }

    private readonly ILogger<PbxPresenceController> _logger;

    /// <summary>
    /// The literal segment available outranks the {extension} parameter in ASP.NET Core routing, so
    /// GET {tenantCode}/available lands here and an extension named available cannot be queried
    /// through GetExtension.
    /// </summary>
    [HttpGet("{tenantCode}/available")]
    [ProducesResponseType(typeof(GenericResponse<GetAvailableExtensionsResponse>), 200)]
    public async Task<IActionResult> GetAvailable([FromRoute] string tenantCode,
                                                   CancellationToken cancellationToken = default)
    {
        return await ExecuteAsync(
                svc => svc.GetAvailableExtensions(new GetAvailableExtensionsRequest { TenantCode = tenantCode },
                                                   ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get available extensions", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpGet("{tenantCode}/{extension}")]
    [ProducesResponseType(typeof(GenericResponse<GetExtensionPresenceResponse>), 200)]
    public async Task<IActionResult> GetExtension([FromRoute] string tenantCode,
                                                    [FromRoute] string extension,
                                                    CancellationToken  cancellationToken = default)
    {
        // Both route segments pass through unchanged; for example, GET T1/101 asks for extension
        // 101 of tenant T1.
        return await ExecuteAsync(
                svc => svc.GetExtensionPresence(new GetExtensionPresenceRequest
                {
                    TenantCode = tenantCode,
                    Extension  = extension
                }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get extension presence", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpGet("{tenantCode}")]
    [ProducesResponseType(typeof(GenericResponse<GetTenantPresenceResponse>), 200)]
    public async Task<IActionResult> GetTenant([FromRoute] string tenantCode,
                                                 CancellationToken cancellationToken = default)
    {
        // A single path segment selects this action, and the tenant code is the only input to the
        // service request.
        return await ExecuteAsync(
                svc => svc.GetTenantPresence(new GetTenantPresenceRequest { TenantCode = tenantCode },
                                              ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get tenant presence", cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<IActionResult> ExecuteAsync<T>(
        Func<IPresenceService, Task<GenericResponse<T>>> action,
        string                                            errorMessage,
        CancellationToken                                 cancellationToken)
    {
        try
        {
            var service = await _presenceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // A null service yields the base class's formatted not-available response instead of
            // an exception.
            if (service == null)
                return FormatResponse(new ServiceNotAvaliableResponse("IPresenceService"), nameof(ExecuteAsync));

            var result = await action(service).ConfigureAwait(false);
            // Only an IsError equal to true becomes 400; either way the service's response
            // envelope is the body.
            return result.IsError == true ? BadRequest(result) : Ok(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{Message}", errorMessage);
            // Any exception, cancellation included, is logged and turned into a 400 whose body is
            // the fixed message, a period and the exception text.
            return BadRequest(errorMessage + ". " + ex.Message);
        }
    }
}
