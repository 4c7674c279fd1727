/*
 * Exposes endpoints that create, update, delete and read number preferences keyed by an msisdn,
 * and that read and update destination mappings, each forwarding to an IRocketCellService resolved
 * through service discovery on every request. Every action repeats the same sequence inside its
 * own try block: resolve the service, return the unavailable response if none is found, build the
 * request from the route and, where there is one, the body, with the route value overwriting the
 * body's, build the call context, log the key, call the service and map its result. The route key
 * is logged at information level before the call, so it appears in logs even when the call then
 * fails. Any exception becomes a 400 whose text starts with an action-specific message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RocketCell;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Every action in this controller needs an authorized caller.
/// </summary>
[Authorize]
public class RocketCellController : ApiController
{
    /// <summary>
    /// Queried at the start of each action; a null answer stops the action before any request is
    /// built or logged.
    /// </summary>
    private readonly IDiscoverableService<IRocketCellService> _rocketCellDiscovery;
    /// <summary>
    /// Per-request data that ConfigureCallContext combines with each action's cancellation token
    /// into the context handed to the service.
    /// </summary>
    private readonly IRequestData _requestData;
    private readonly ILogger<RocketCellController> _logger;
    /// <summary>
    /// The logger is handed to the base and also kept for the per-action information and error
    /// logs.
    /// </summary>
    public RocketCellController(IDiscoverableService<IRocketCellService> rocketCellDiscovery, ILogger<RocketCellController> logger, IRequestData requestData) : base(logger)
    {
        _rocketCellDiscovery = rocketCellDiscovery;
        _requestData = requestData;
        _logger = logger;
    }

    /// <summary>
    /// Create RocketCell number preference.
    /// </summary>
    [HttpPost("override/{msisdn}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 400)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 500)]
    public async Task<IActionResult> CreateOverride([FromRoute] string msisdn, [FromBody] UpdateOverrideRequest body, CancellationToken cancellationToken = default)
    {
        try
        {
            // Discovery is inside the try, so a throwing lookup is reported as "Failed to create
            // number preference" rather than escaping the action.
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // The second argument passes this action's name along with the unavailable-service
            // response.
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(CreateOverride));
            // A missing body is replaced by an empty request, so the call still goes out with at
            // least the route msisdn set.
            var request = body ?? new UpdateOverrideRequest();
            // The route value overwrites any Msisdn in the body, so the path alone selects the
            // number being changed.
            request.Msisdn = msisdn;
            // Called through the ApiController type name, so it is a static member of the base
            // class.
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            _logger.LogInformation("[{Method}] Msisdn={Msisdn}", nameof(CreateOverride), msisdn);
            var response = await svc.CreateOverride(request, callContext).ConfigureAwait(false);
            // IsError must be exactly true to give 400; false or an unset nullable flag gives 200,
            // and the service response is the body either way.
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            // Logged with the action name as a structured value; the returned text appends the
            // exception message to the fixed prefix.
            _logger.LogError(ex, "[{Method}] Failed to create number preference", nameof(CreateOverride));
            return BadRequest($"Failed to create number preference. {ex.Message}");
        }
    }

    /// <summary>
    /// Update RocketCell number preference.
    /// </summary>
    [HttpPut("override/{msisdn}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 400)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 500)]
    public async Task<IActionResult> UpdateOverride([FromRoute] string msisdn, [FromBody] UpdateOverrideRequest body, CancellationToken cancellationToken = default)
    {
        try
        {
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(UpdateOverride));
            // Same handling as CreateOverride: a null body becomes an empty request and the route
            // msisdn is then written into it.
            var request = body ?? new UpdateOverrideRequest();
            request.Msisdn = msisdn;
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            _logger.LogInformation("[{Method}] Msisdn={Msisdn}", nameof(UpdateOverride), msisdn);
            // Only the service method differs from CreateOverride; the request type and result
            // handling are the same.
            var response = await svc.UpdateOverride(request, callContext).ConfigureAwait(false);
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[{Method}] Failed to update number preference", nameof(UpdateOverride));
            return BadRequest($"Failed to update number preference. {ex.Message}");
        }
    }

    /// <summary>
    /// Delete RocketCell number preference.
    /// </summary>
    [HttpDelete("override/{msisdn}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 400)]
    [ProducesResponseType(typeof(GenericResponse<UpdateOverrideResponse>), 500)]
    public async Task<IActionResult> DeleteOverride([FromRoute] string msisdn, CancellationToken cancellationToken = default)
    {
        try
        {
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(DeleteOverride));
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            _logger.LogInformation("[{Method}] Msisdn={Msisdn}", nameof(DeleteOverride), msisdn);
            // Delete takes no body: a lookup request carrying just the route msisdn identifies the
            // preference to remove.
            var response = await svc.DeleteOverride(new GetRocketCellOverrideRequest { Msisdn = msisdn }, callContext).ConfigureAwait(false);
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[{Method}] Failed to delete number preference", nameof(DeleteOverride));
            return BadRequest($"Failed to delete number preference. {ex.Message}");
        }
    }

    /// <summary>
    /// Get RocketCell number preference.
    /// </summary>
    [HttpGet("overrides/{msisdn}")]
    [ProducesResponseType(typeof(GenericResponse<RocketCellOverrideDto>), 200)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellOverrideDto>), 400)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellOverrideDto>), 500)]
    public async Task<IActionResult> GetOverride([FromRoute] string msisdn, CancellationToken cancellationToken = default)
    {
        try
        {
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(GetOverride));
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            _logger.LogInformation("[{Method}] Msisdn={Msisdn}", nameof(GetOverride), msisdn);
            // Shares the request type used by DeleteOverride, with only the msisdn set from the
            // route.
            var response = await svc.GetOverride(new GetRocketCellOverrideRequest { Msisdn = msisdn }, callContext).ConfigureAwait(false);
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[{Method}] Failed to get RocketCell override", nameof(GetOverride));
            return BadRequest($"Failed to get RocketCell override. {ex.Message}");
        }
    }

    /// <summary>
    /// Get RocketCell destination mapping.
    /// </summary>
    [HttpGet("mappings/{destination}")]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 200)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 400)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 500)]
    public async Task<IActionResult> GetMapping([FromRoute] string destination, CancellationToken cancellationToken = default)
    {
        try
        {
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(GetMapping));
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            // Mapping actions log the destination instead of an msisdn, so log searches for these
            // calls go by destination.
            _logger.LogInformation("[{Method}] Destination={Destination}", nameof(GetMapping), destination);
            // The route destination is the only field sent; nothing from the query or body reaches
            // the service.
            var response = await svc.GetMapping(new GetRocketCellMappingRequest { Destination = destination }, callContext).ConfigureAwait(false);
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[{Method}] Failed to get RocketCell mapping", nameof(GetMapping));
            return BadRequest($"Failed to get RocketCell mapping. {ex.Message}");
        }
    }

    /// <summary>
    /// Update RocketCell destination mapping.
    /// </summary>
    [HttpPut("mappings/{destination}")]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 200)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 400)]
    [ProducesResponseType(typeof(GenericResponse<RocketCellMappingDto>), 500)]
    public async Task<IActionResult> UpdateMapping([FromRoute] string destination, [FromBody] UpdateRocketCellMappingRequest body, CancellationToken cancellationToken = default)
    {
        try
        {
            var svc = await _rocketCellDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IRocketCellService)), nameof(UpdateMapping));
            // As with the override writes, a null body becomes an empty request and the route
            // destination then replaces any destination in the body.
            var request = body ?? new UpdateRocketCellMappingRequest();
            request.Destination = destination;
            var callContext = ApiController.ConfigureCallContext(_requestData, cancellationToken);
            _logger.LogInformation("[{Method}] Destination={Destination}", nameof(UpdateMapping), destination);
            var response = await svc.UpdateMapping(request, callContext).ConfigureAwait(false);
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            // For example, an exception with message "x" returns the text "Failed to update
            // RocketCell mapping. x" with status 400.
            _logger.LogError(ex, "[{Method}] Failed to update RocketCell mapping", nameof(UpdateMapping));
            return BadRequest($"Failed to update RocketCell mapping. {ex.Message}");
        }
    }
}
