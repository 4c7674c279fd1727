/*
 * Exposes create, read, list, update and delete endpoints for voicemail boxes by turning route,
 * query and body input into request objects and forwarding them to an IVoicemailBoxService found
 * through service discovery. Each action checks and normalizes its own input first, then hands a
 * lambda to ExecuteAsync, which resolves the service, runs the call and maps the outcome to 200 or
 * 400. Because checks run before ExecuteAsync, a missing pbxTenantId is rejected even when no
 * service instance can be found.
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
using cyvitix.telephony.contract.Models.VoicemailBox;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Applies to every action below, so all voicemail box endpoints require an authorized caller
/// before any of this code runs.
/// </summary>
[Authorize]
public class PbxVoicemailBoxController : ApiController
{
    /// <summary>
    /// Queried on each call in ExecuteAsync, and a null result there becomes the
    /// service-unavailable response instead of a service call.
    /// </summary>
    private readonly IDiscoverableService<IVoicemailBoxService> _voicemailBoxDiscovery;
    private readonly IRequestData _requestData;
    private readonly ILogger<PbxVoicemailBoxController> _logger;

    public PbxVoicemailBoxController(
        IDiscoverableService<IVoicemailBoxService> voicemailBoxDiscovery,
        ILogger<PbxVoicemailBoxController> logger,
        IRequestData requestData) : base(logger)
    {
        _voicemailBoxDiscovery = voicemailBoxDiscovery;
        _logger = logger;
        _requestData = requestData;
    }

    /// <summary>
    /// Create voicemail box.
    /// </summary>
    [HttpPost]
    [ProducesResponseType(typeof(GenericResponse<CreateVoicemailBoxResponse>), 200)]
    public async Task<IActionResult> Create([FromBody] CreateVoicemailBoxRequest request, CancellationToken cancellationToken = default) =>
        await ExecuteAsync(svc => svc.CreateVoicemailBox(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to create voicemail box", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Get voicemail box. Query: pbxTenantId (required).
    /// </summary>
    [HttpGet("{voicemailBoxId}")]
    [ProducesResponseType(typeof(GenericResponse<GetVoicemailBoxResponse>), 200)]
    public async Task<IActionResult> Get(
        [FromRoute] string voicemailBoxId,
        [FromQuery] string pbxTenantId,
        CancellationToken cancellationToken = default)
    {
        // Whitespace-only counts as missing, so a tenant id of only spaces gets the same 400 as an
        // absent parameter.
        if (string.IsNullOrWhiteSpace(pbxTenantId))
            return BadRequest("pbxTenantId is required.");
        // Only the tenant id is trimmed, so " t1 " becomes "t1", while the route's voicemailBoxId
        // is passed unchanged.
        var request = new GetVoicemailBoxRequest { VoicemailBoxId = voicemailBoxId, PbxTenantId = pbxTenantId.Trim() };
        return await ExecuteAsync(svc => svc.GetVoicemailBox(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to get voicemail box", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Get all voicemail boxes for PBX tenant with pagination.
    /// Optional filters: <paramref name="search"/>, <paramref name="shortCode"/>, <paramref name="ids"/>.
    /// </summary>
    [HttpGet]
    [ProducesResponseType(typeof(GenericResponse<GetAllVoicemailBoxesResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<GetAllVoicemailBoxesResponse>), 400)]
    public async Task<IActionResult> GetAll(
        [FromQuery] string pbxTenantId,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 50,
        [FromQuery] string? search = null,
        [FromQuery] string? shortCode = null,
        [FromQuery] string[]? ids = null,
        CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrWhiteSpace(pbxTenantId))
            return BadRequest("pbxTenantId is required.");
        // Validation runs on the raw filter values before Clean and Normalize, and any non-null
        // message ends the request with a 400 carrying that text.
        var err = ListLookupQuery.Validate(search, shortCode, ids);
        if (err != null)
            return BadRequest(err);
        // page and pageSize go through as bound, defaulting to 1 and 50 when omitted, and are not
        // range-checked in this method.
        var request = new GetAllVoicemailBoxesRequest
        {
            PbxTenantId = pbxTenantId.Trim(),
            Page = page,
            PageSize = pageSize,
            Search = ListLookupQuery.Clean(search),
            ShortCode = ListLookupQuery.Clean(shortCode),
            Ids = ListLookupQuery.Normalize(ids)
        };
        return await ExecuteAsync(
                svc => svc.GetAllVoicemailBoxes(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get all voicemail boxes", cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Update voicemail box.
    /// </summary>
    [HttpPut("{voicemailBoxId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateVoicemailBoxResponse>), 200)]
    public async Task<IActionResult> Update([FromRoute] string voicemailBoxId, [FromBody] UpdateVoicemailBoxRequest request, CancellationToken cancellationToken = default)
    {
        // The route id overwrites whatever VoicemailBoxId the body carried, so the URL alone
        // decides which box is updated.
        request.VoicemailBoxId = voicemailBoxId;
        return await ExecuteAsync(svc => svc.UpdateVoicemailBox(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to update voicemail box", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Delete voicemail box. Query: pbxTenantId (required).
    /// </summary>
    [HttpDelete("{voicemailBoxId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteVoicemailBoxResponse>), 200)]
    public async Task<IActionResult> Delete(
        [FromRoute] string voicemailBoxId,
        [FromQuery] string pbxTenantId,
        CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrWhiteSpace(pbxTenantId))
            return BadRequest("pbxTenantId is required.");
        var request = new DeleteVoicemailBoxRequest { VoicemailBoxId = voicemailBoxId, PbxTenantId = pbxTenantId.Trim() };
        return await ExecuteAsync(svc => svc.DeleteVoicemailBox(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to delete voicemail box", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// T is inferred from the lambda's GenericResponse&lt;T&gt;; discovery and the call both sit
    /// inside the try, and errorMessage serves as both the log text and the prefix of the 400 text.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(Func<IVoicemailBoxService, Task<GenericResponse<T>>> action, string errorMessage, CancellationToken cancellationToken)
    {
        try
        {
            var svc = await _voicemailBoxDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // With no service instance no call is made, and FormatResponse receives the
            // unavailable response tagged with ExecuteAsync rather than the public action's name.
            if (svc is null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(IVoicemailBoxService)), nameof(ExecuteAsync));
            var response = await action(svc).ConfigureAwait(false);
            // Only IsError equal to true yields 400; false, or null if the flag is nullable,
            // yields 200 with the same response body.
            return response.IsError == true ? BadRequest(response) : Ok(response);
        }
        catch (Exception ex)
        {
            // The message is an argument to a fixed {Message} template, so braces inside it are
            // not read as placeholders; any exception, including OperationCanceledException from a
            // cancelled token, lands here.
            _logger.LogError(ex, "{Message}", errorMessage);
            // For example, a thrown "timeout" with errorMessage "Failed to get voicemail box"
            // returns "Failed to get voicemail box. timeout".
            return BadRequest($"{errorMessage}. {ex.Message}");
        }
    }
}
