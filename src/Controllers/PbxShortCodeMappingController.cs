/*
 * Exposes list, create and delete for short code mappings to authenticated callers. Each action
 * packs its route, query and body values into a contract request and hands a lambda to
 * ExecuteAsync. ExecuteAsync finds an IShortCodeMappingService through discovery on every call and
 * runs the lambda with a call context built from the shared request data. It then returns 200 for
 * success, 400 for a service error or an exception, and a not-available reply when no service is
 * found.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.ShortCode;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers;

[Authorize]
public class PbxShortCodeMappingController : ApiController
{
    /// <summary>
    /// Resolved again on every ExecuteAsync call; no service instance is cached in the controller.
    /// </summary>
    private readonly IDiscoverableService<IShortCodeMappingService> _discovery;
    private readonly IRequestData _requestData;
    private readonly ILogger<PbxShortCodeMappingController> _logger;

    public PbxShortCodeMappingController(
        IDiscoverableService<IShortCodeMappingService> discovery,
        ILogger<PbxShortCodeMappingController> logger,
        IRequestData requestData) : base(logger)
    {
        _discovery = discovery;
        _logger = logger;
        _requestData = requestData;
    }

    [HttpGet]
    [ProducesResponseType(typeof(GenericResponse<GetAllShortCodeMappingsResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<GetAllShortCodeMappingsResponse>), 400)]
    public async Task<IActionResult> GetAll(
        [FromQuery] string pbxTenantId,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 50,
        [FromQuery] string? shortCode = null,
        [FromQuery] string? targetType = null,
        [FromQuery] string? targetId = null,
        CancellationToken cancellationToken = default)
    {
        // Unlike the ring group listing, these filters get no validation or cleaning here and go
        // to the service exactly as received; page and pageSize default to 1 and 50.
        var request = new GetAllShortCodeMappingsRequest
        {
            PbxTenantId = pbxTenantId,
            Page = page,
            PageSize = pageSize,
            ShortCode = shortCode,
            TargetType = targetType,
            TargetId = targetId
        };
        return await ExecuteAsync<GetAllShortCodeMappingsResponse>(
            "GetAll",
            svc => svc.GetAllShortCodeMappings(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list short code mappings",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpPost]
    [ProducesResponseType(typeof(GenericResponse<CreateShortCodeMappingResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<CreateShortCodeMappingResponse>), 400)]
    public async Task<IActionResult> Create(
        [FromBody] CreateShortCodeMappingRequest request,
        CancellationToken cancellationToken = default)
    {
        // The request body reaches the service unchanged, and the service's IsError flag alone
        // chooses between 200 and 400.
        return await ExecuteAsync<CreateShortCodeMappingResponse>(
            "Create",
            svc => svc.CreateShortCodeMapping(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to create short code mapping",
            cancellationToken).ConfigureAwait(false);
    }

    [HttpDelete("{mappingId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteShortCodeMappingResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<DeleteShortCodeMappingResponse>), 400)]
    public async Task<IActionResult> Delete(
        [FromRoute] string mappingId,
        [FromQuery] string pbxTenantId,
        [FromQuery] string? tenantCode = null,
        CancellationToken cancellationToken = default)
    {
        // The route segment becomes PbxMappingId, so a delete on m5 with ?pbxTenantId=t1 targets
        // mapping "m5" in tenant "t1"; tenantCode stays null when omitted.
        var request = new DeleteShortCodeMappingRequest
        {
            PbxMappingId = mappingId,
            PbxTenantId = pbxTenantId,
            TenantCode = tenantCode
        };
        return await ExecuteAsync<DeleteShortCodeMappingResponse>(
            "Delete",
            svc => svc.DeleteShortCodeMapping(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete short code mapping",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same pipeline as the ring group controller's, typed to the short code service: methodName
    /// and errorMessage serve only logging and the failure text.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(
        string methodName,
        Func<IShortCodeMappingService, Task<GenericResponse<T>>> action,
        string errorMessage,
        CancellationToken cancellationToken)
    {
        try
        {
            var service = await _discovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (service == null)
            {
                // The action lambda is skipped entirely when discovery returns null.
                return FormatResponse(new ServiceNotAvaliableResponse("IShortCodeMappingService"), "ExecuteAsync");
            }
            var response = await action(service).ConfigureAwait(false);

            // Only an explicit true counts as failure, and the full response then becomes the 400
            // body.
            if (response.IsError == true)
            {
                return BadRequest(response);
            }

            return Ok(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "[{Method}] {Message}", methodName, errorMessage);
            // Returns a plain string combining the fixed message and the exception text, such as
            // "Failed to create short code mapping. Timeout".
            return BadRequest($"{errorMessage}. {ex.Message}");
        }
    }
}
