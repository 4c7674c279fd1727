/*
 * Exposes HTTP endpoints for supervisor configuration, supervisor extensions, supervisor logs and
 * live call monitoring, and forwards each one to a supervisor service found through service
 * discovery. Each action builds or completes a request object from route, query and body values.
 * It then passes a lambda to ExecuteAsync, which resolves the service, runs the lambda, and turns
 * the outcome into an HTTP result. The lambda calls the service with a call context built from the
 * current request data and the cancellation token. The only state held across requests is the
 * three injected dependencies.
 */
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Supervisor;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Applied at class level and not overridden by any action, so every endpoint below requires an
/// authenticated caller.
/// </summary>
[Authorize]
public class PbxSupervisorController(
    IDiscoverableService<ISupervisorService> supervisorDiscovery,
    ILogger<PbxSupervisorController> logger,
    IRequestData requestData) : ApiController(logger)
{
    /// <summary>
    /// Resolved inside ExecuteAsync on every request rather than once here, so each call looks the
    /// service up again and can get null if it is not available.
    /// </summary>
    private readonly IDiscoverableService<ISupervisorService> _supervisorDiscovery = supervisorDiscovery;
    /// <summary>
    /// Kept as a field so ExecuteAsync can log caught exceptions with the message passed by the
    /// calling action.
    /// </summary>
    private readonly ILogger<PbxSupervisorController> _logger = logger;
    /// <summary>
    /// Passed, together with each action's cancellation token, to ConfigureCallContext to build the
    /// context argument that every service method receives.
    /// </summary>
    private readonly IRequestData _requestData = requestData;

    /// <summary>
    /// The deserialized body is forwarded unchanged; unlike the update endpoints, no route value is
    /// merged into it.
    /// </summary>
    [HttpPost("config")]
    [ProducesResponseType(typeof(GenericResponse<CreateSupervisorConfigResponse>), 200)]
    public async Task<IActionResult> CreateConfig([FromBody] CreateSupervisorConfigRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.CreateSupervisorConfig(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to create supervisor config",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The tenant id comes only from the route and is wrapped in a new request object, since a GET
    /// has no body.
    /// </summary>
    [HttpGet("config/{pbxTenantId}")]
    [ProducesResponseType(typeof(GenericResponse<GetSupervisorConfigResponse>), 200)]
    public async Task<IActionResult> GetConfig([FromRoute] string pbxTenantId, CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetSupervisorConfig(
                new GetSupervisorConfigRequest { PbxTenantId = pbxTenantId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get supervisor config",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Route and body are combined: the body carries the fields to change, the route names the
    /// tenant.
    /// </summary>
    [HttpPut("config/{pbxTenantId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateSupervisorConfigResponse>), 200)]
    public async Task<IActionResult> UpdateConfig(
        [FromRoute] string pbxTenantId,
        [FromBody] UpdateSupervisorConfigRequest request,
        CancellationToken cancellationToken = default)
    {
        // The route value overwrites any PbxTenantId sent in the body, so the URL decides which
        // tenant is updated.
        request.PbxTenantId = pbxTenantId;
        return await ExecuteAsync(
            svc => svc.UpdateSupervisorConfig(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to update supervisor config",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// tenantCode is an optional query value and reaches the service as null when the caller omits
    /// it.
    /// </summary>
    [HttpDelete("config/{pbxTenantId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteSupervisorConfigResponse>), 200)]
    public async Task<IActionResult> DeleteConfig(
        [FromRoute] string pbxTenantId,
        [FromQuery] string? tenantCode = null,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.DeleteSupervisorConfig(
                new DeleteSupervisorConfigRequest { PbxTenantId = pbxTenantId, TenantCode = tenantCode },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete supervisor config",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Unlike the config endpoints, the tenant here is read from the query string, e.g.
    /// extensions?pbxTenantId=42.
    /// </summary>
    [HttpGet("extensions")]
    [ProducesResponseType(typeof(GenericResponse<GetAllSupervisorExtensionsResponse>), 200)]
    public async Task<IActionResult> GetAllExtensions([FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetAllSupervisorExtensions(
                new GetAllSupervisorExtensionsRequest { PbxTenantId = pbxTenantId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list supervisor extensions",
            cancellationToken).ConfigureAwait(false);

    [HttpPost("extensions")]
    [ProducesResponseType(typeof(GenericResponse<CreateSupervisorExtensionResponse>), 200)]
    public async Task<IActionResult> CreateExtension([FromBody] CreateSupervisorExtensionRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.CreateSupervisorExtension(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to create supervisor extension",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The route's supervisorId becomes PbxSupervisorExtensionId, and the tenant comes from the
    /// query, so both are needed to find the extension.
    /// </summary>
    [HttpGet("extensions/{supervisorId}")]
    [ProducesResponseType(typeof(GenericResponse<GetSupervisorExtensionResponse>), 200)]
    public async Task<IActionResult> GetExtension(
        [FromRoute] string supervisorId,
        [FromQuery] string pbxTenantId,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetSupervisorExtension(
                new GetSupervisorExtensionRequest { PbxSupervisorExtensionId = supervisorId, PbxTenantId = pbxTenantId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get supervisor extension",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Here the tenant id is taken from the body only, whereas the get and delete extension
    /// endpoints read it from the query.
    /// </summary>
    [HttpPut("extensions/{supervisorId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateSupervisorExtensionResponse>), 200)]
    public async Task<IActionResult> UpdateExtension(
        [FromRoute] string supervisorId,
        [FromBody] UpdateSupervisorExtensionRequest request,
        CancellationToken cancellationToken = default)
    {
        // The route id overwrites any id in the body, so the body cannot redirect the update to
        // another extension.
        request.PbxSupervisorExtensionId = supervisorId;
        return await ExecuteAsync(
            svc => svc.UpdateSupervisorExtension(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to update supervisor extension",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpDelete("extensions/{supervisorId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteSupervisorExtensionResponse>), 200)]
    public async Task<IActionResult> DeleteExtension(
        [FromRoute] string supervisorId,
        [FromQuery] string pbxTenantId,
        [FromQuery] string? tenantCode = null,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.DeleteSupervisorExtension(
                new DeleteSupervisorExtensionRequest
                {
                    PbxSupervisorExtensionId = supervisorId,
                    PbxTenantId = pbxTenantId,
                    TenantCode = tenantCode
                },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete supervisor extension",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Every filter is optional and passed through as null when absent. page defaults to 1 and
    /// pageSize to 50, and neither is range-checked here, so page=0 reaches the service as 0.
    /// </summary>
    [HttpGet("logs")]
    [ProducesResponseType(typeof(GenericResponse<GetSupervisorLogsResponse>), 200)]
    public async Task<IActionResult> GetLogs(
        [FromQuery] string? pbxTenantId = null,
        [FromQuery] string? supervisorExtension = null,
        [FromQuery] string? agentExtension = null,
        [FromQuery] string? cdrId = null,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 50,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetSupervisorLogs(
                new GetSupervisorLogsRequest
                {
                    PbxTenantId = pbxTenantId,
                    SupervisorExtension = supervisorExtension,
                    AgentExtension = agentExtension,
                    CdrId = cdrId,
                    Page = page,
                    PageSize = pageSize
                },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list supervisor logs",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The filter strings are forwarded as given; any checking of callState or direction values is
    /// left to the service.
    /// </summary>
    [HttpGet("active-calls")]
    [ProducesResponseType(typeof(GenericResponse<GetActiveCallsResponse>), 200)]
    public async Task<IActionResult> GetActiveCalls(
        [FromQuery] string? pbxTenantId = null,
        [FromQuery] string? agentExtension = null,
        [FromQuery] string? callState = null,
        [FromQuery] string? direction = null,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetActiveCalls(
                new GetActiveCallsRequest
                {
                    PbxTenantId = pbxTenantId,
                    AgentExtension = agentExtension,
                    CallState = callState,
                    Direction = direction
                },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list active calls",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// This template has one more segment than active-calls/{callId}, so the two do not collide. A
    /// bare active-calls/wallboard request matches GetActiveCall with callId "wallboard".
    /// </summary>
    [HttpGet("active-calls/wallboard/{pbxTenantId}")]
    [ProducesResponseType(typeof(GenericResponse<GetActiveCallsResponse>), 200)]
    public async Task<IActionResult> GetActiveCallsWallboard(
        [FromRoute] string pbxTenantId,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetActiveCallsWallboard(
                new GetActiveCallsWallboardRequest { PbxTenantId = pbxTenantId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get active calls wallboard",
            cancellationToken).ConfigureAwait(false);

    [HttpGet("active-calls/{callId}")]
    [ProducesResponseType(typeof(GenericResponse<GetActiveCallResponse>), 200)]
    public async Task<IActionResult> GetActiveCall(
        [FromRoute] string callId,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetActiveCall(
                new GetActiveCallRequest { CallId = callId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get active call",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Listen, Whisper and Barge all call SupervisorJoinCall and differ only in the mode string
    /// they set and their error message.
    /// </summary>
    [HttpPost("active-calls/{callId}/listen")]
    [ProducesResponseType(typeof(GenericResponse<SupervisorJoinCallResponse>), 200)]
    public async Task<IActionResult> Listen(
        [FromRoute] string callId,
        [FromBody] SupervisorJoinCallRequest request,
        CancellationToken cancellationToken = default)
    {
        // The route id and a fixed mode replace whatever the body held, so the endpoint path alone
        // selects how the supervisor joins.
        request.CallId = callId;
        request.Mode   = "listen";
        return await ExecuteAsync(
            svc => svc.SupervisorJoinCall(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to join call in listen mode",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpPost("active-calls/{callId}/whisper")]
    [ProducesResponseType(typeof(GenericResponse<SupervisorJoinCallResponse>), 200)]
    public async Task<IActionResult> Whisper(
        [FromRoute] string callId,
        [FromBody] SupervisorJoinCallRequest request,
        CancellationToken cancellationToken = default)
    {
        // Same shape as Listen, with the mode forced to "whisper" regardless of the body.
        request.CallId = callId;
        request.Mode   = "whisper";
        return await ExecuteAsync(
            svc => svc.SupervisorJoinCall(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to join call in whisper mode",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpPost("active-calls/{callId}/barge")]
    [ProducesResponseType(typeof(GenericResponse<SupervisorJoinCallResponse>), 200)]
    public async Task<IActionResult> Barge(
        [FromRoute] string callId,
        [FromBody] SupervisorJoinCallRequest request,
        CancellationToken cancellationToken = default)
    {
        // Same shape as Listen, with the mode forced to "barge" regardless of the body.
        request.CallId = callId;
        request.Mode   = "barge";
        return await ExecuteAsync(
            svc => svc.SupervisorJoinCall(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to join call in barge mode",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Takes no body; the call id alone identifies which call the supervisor leaves.
    /// </summary>
    [HttpDelete("active-calls/{callId}/supervisor")]
    [ProducesResponseType(typeof(GenericResponse<SupervisorLeaveCallResponse>), 200)]
    public async Task<IActionResult> LeaveCall(
        [FromRoute] string callId,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.SupervisorLeaveCall(
                new SupervisorLeaveCallRequest { CallId = callId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to remove supervisor from call",
            cancellationToken).ConfigureAwait(false);

    [HttpGet("active-calls/{callId}/log")]
    [ProducesResponseType(typeof(GenericResponse<GetActiveCallSupervisorLogResponse>), 200)]
    public async Task<IActionResult> GetActiveCallLog(
        [FromRoute] string callId,
        CancellationToken cancellationToken = default)
        => await ExecuteAsync(
            svc => svc.GetActiveCallSupervisorLog(
                new GetActiveCallSupervisorLogRequest { CallId = callId },
                ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get active call supervisor log",
            cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The body carries the remaining termination details, while the call id always comes from the
    /// route.
    /// </summary>
    [HttpPost("active-calls/{callId}/terminate")]
    [ProducesResponseType(typeof(GenericResponse<TerminateActiveCallResponse>), 200)]
    public async Task<IActionResult> TerminateCall(
        [FromRoute] string callId,
        [FromBody] TerminateActiveCallRequest request,
        CancellationToken cancellationToken = default)
    {
        // Overwrites any CallId in the body so the terminated call is the one named in the URL.
        request.CallId = callId;
        return await ExecuteAsync(
            svc => svc.TerminateActiveCall(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to terminate active call",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Shared pipeline for every action. T is the payload type inside GenericResponse, so one
    /// method serves all response shapes.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(
        Func<ISupervisorService, Task<GenericResponse<T>>> action,
        string errorMessage,
        CancellationToken cancellationToken)
    {
        try
        {
            // The token is passed to discovery so a cancelled request stops waiting for the
            // lookup.
            var svc = await _supervisorDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // When no service instance is found, no call is attempted, and a service-unavailable
            // response naming ISupervisorService is formatted by the base class.
            if (svc is null)
                return FormatResponse(
                    new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse(nameof(ISupervisorService)),
                    nameof(ExecuteAsync));

            // The lambda runs here, inside the try. Exceptions from ConfigureCallContext and from
            // the service call are therefore both handled by the catch below.
            var result = await action(svc).ConfigureAwait(false);
            // IsError is compared with true, so both false and null map to 200 Ok. Error results
            // are returned as 400 with the full GenericResponse as the body.
            return result.IsError == true ? BadRequest(result) : Ok(result);
        }
        catch (Exception ex)
        {
            // The message goes through a template placeholder rather than being used as the
            // template, so braces in it are not read as placeholders.
            _logger.LogError(ex, "{Message}", errorMessage);
            // Any exception, cancellation included, becomes a 400 with a plain string body. For
            // example, GetActiveCall failing with "Timeout" returns "Failed to get active call.
            // Timeout".
            return BadRequest(errorMessage + ". " + ex.Message);
        }
    }
}
