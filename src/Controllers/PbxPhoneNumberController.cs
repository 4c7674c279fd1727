/*
 * Exposes HTTP endpoints to create, assign, release, delete and list PBX phone numbers by
 * forwarding each request to an IPhoneNumberService found through service discovery. Every action
 * wraps its service call in a lambda and passes it to ExecuteAsync, which resolves the service,
 * runs the lambda and maps the outcome to an HTTP result. The call context is built inside each
 * lambda from the injected request data and the caller's token, so it is only created once a
 * service has been found.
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
using cyvitix.telephony.contract.Models.PhoneNumber;

namespace cyvitix.telephony.contract.Controllers;

[Authorize]
public class PbxPhoneNumberController : ApiController
{
    /// <summary>
    /// Holds a discovery handle rather than the service itself, so ExecuteAsync looks the service
    /// up again on every request.
    /// </summary>
    private readonly IDiscoverableService<IPhoneNumberService> _phoneNumberDiscovery;
    private readonly IRequestData                              _requestData;

    public PbxPhoneNumberController(
        IDiscoverableService<IPhoneNumberService> phoneNumberDiscovery, 
        ILogger<PbxPhoneNumberController>         logger,
        IRequestData                             requestData) : base(
        logger)
    {
        _phoneNumberDiscovery = phoneNumberDiscovery;
        // The logger goes both to the base class and to this private field, which ExecuteAsync
        // uses to record failures.
        _logger                = logger;
        _requestData           = requestData;
    }

    private readonly ILogger<PbxPhoneNumberController> _logger;

    [HttpPost]
    [ProducesResponseType(typeof(GenericResponse<CreatePhoneNumberResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<CreatePhoneNumberResponse>), 400)]
    public async Task<IActionResult> Create([FromBody] CreatePhoneNumberRequest request,
        CancellationToken                                                        cancellationToken = default)
    {
        // The request is bound from the JSON body; a 200 carries the service's response, and a 400
        // carries either the service's error response or the catch-block message.
        return await ExecuteAsync(
                svc => svc.CreatePhoneNumber(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create phone number", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpPatch("assign")]
    [ProducesResponseType(typeof(GenericResponse<AssignPhoneNumberResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<AssignPhoneNumberResponse>), 400)]
    public async Task<IActionResult> Assign([FromBody] AssignPhoneNumberRequest request,
        CancellationToken                                                        cancellationToken = default)
    {
        // PATCH on the assign sub-path follows the same flow as Create; only the service method
        // and the failure message differ.
        return await ExecuteAsync(
                svc => svc.AssignPhoneNumber(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to assign phone number", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpPatch("release")]
    [ProducesResponseType(typeof(GenericResponse<ReleasePhoneNumberResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<ReleasePhoneNumberResponse>), 400)]
    public async Task<IActionResult> Release([FromBody] ReleasePhoneNumberRequest request,
        CancellationToken                                                         cancellationToken = default)
    {
        return await ExecuteAsync(
                svc => svc.ReleasePhoneNumber(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to release phone number", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpDelete]
    [ProducesResponseType(typeof(GenericResponse<DeletePhoneNumberResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<DeletePhoneNumberResponse>), 400)]
    public async Task<IActionResult> Delete([FromBody] DeletePhoneNumberRequest request,
        CancellationToken                                                        cancellationToken = default)
    {
        // DELETE takes its request from the body, not the route or query, so clients must send a
        // JSON body with this verb.
        return await ExecuteAsync(
                svc => svc.DeletePhoneNumber(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete phone number", cancellationToken)
            .ConfigureAwait(false);
    }

    [HttpGet]
    [ProducesResponseType(typeof(GenericResponse<GetAllPhoneNumbersResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<GetAllPhoneNumbersResponse>), 400)]
    public async Task<IActionResult> GetAll([FromQuery] string           pbxTenantId,
                                            [FromQuery] string?          tenantCode = null,
                                            [FromQuery] int              page       = 1,
                                            [FromQuery] int              pageSize   = 50,
                                            CancellationToken            cancellationToken = default)
    {
        // Builds the list request from query values: a call giving only pbxTenantId gets
        // TenantCode null, Page 1 and PageSize 50, and none of these is checked here before
        // reaching the service.
        return await ExecuteAsync(
                svc => svc.GetAllPhoneNumbers(new GetAllPhoneNumbersRequest
                {
                    PbxTenantId = pbxTenantId,
                    TenantCode  = tenantCode,
                    Page        = page,
                    PageSize    = pageSize
                }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get phone numbers", cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<IActionResult> ExecuteAsync<T>(
        Func<IPhoneNumberService, Task<GenericResponse<T>>> action,
        string                                             errorMessage,
        CancellationToken                                  cancellationToken)
    {
        try
        {
            // Discovery uses the same token as the service call, so a cancellation surfaces as an
            // exception that the catch below turns into a 400.
            var service = await _phoneNumberDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // No resolvable service short-circuits to the base class's formatted not-available
            // response, naming the interface and this method.
            if (service == null)
                return FormatResponse(new ServiceNotAvaliableResponse("IPhoneNumberService"), nameof(ExecuteAsync));

            var result = await action(service).ConfigureAwait(false);
            // Only an IsError of true yields 400; any other value returns 200, and the full
            // response envelope is the body either way.
            return result.IsError == true ? BadRequest(result) : Ok(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{Message}", errorMessage);
            // The 400 body is the fixed message, a period, then the exception text, e.g. "Failed
            // to create phone number. " followed by the exception's message.
            return BadRequest(errorMessage + ". " + ex.Message);
        }
    }
}
