/*
 * Exposes the call-flow builder over HTTP under api/v1/pbx/flow-builder, covering flows, flow
 * steps, applications, flow definitions and call divert. Each action assembles a service request
 * from the route, query string or body and hands a lambda to ExecuteAsync. ExecuteAsync resolves
 * ICallFlowBuilderService through discovery on every call, runs the lambda with a call context
 * built from the current request data, and turns the GenericResponse into a 200 or 400 result. The
 * controller keeps no state of its own beyond the injected dependencies.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;
using Microsoft.Extensions.Logging;
using cyvitix.telephony.contract.Models.FlowBuilder;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Authorization applies at class level, so every action below requires an authenticated caller.
/// </summary>
[Authorize]
[Route("api/v1/pbx/flow-builder")]
public class PbxFlowBuilderController : ApiController
{
    /// <summary>
    /// Resolved on each call inside ExecuteAsync rather than once here, so every request asks
    /// discovery for a currently available service instance.
    /// </summary>
    private readonly IDiscoverableService<ICallFlowBuilderService> _flowBuilderDiscovery;
    /// <summary>
    /// Read by ConfigureCallContext on each service call to build the context passed to the flow
    /// builder service.
    /// </summary>
    private readonly IRequestData _requestData;
    /// <summary>
    /// Also handed to the base controller, and used here only in ExecuteAsync's catch block.
    /// </summary>
    private readonly ILogger<PbxFlowBuilderController> _logger;

    public PbxFlowBuilderController(IDiscoverableService<ICallFlowBuilderService> flowBuilderDiscovery,
        ILogger<PbxFlowBuilderController> logger, IRequestData requestData) : base(logger)
    {
        _flowBuilderDiscovery = flowBuilderDiscovery;
        _logger = logger;
        _requestData = requestData;
    }

    // ── Flow CRUD ──────────────────────────────────────────────

    [HttpPost("flows")]
    [ProducesResponseType(typeof(GenericResponse<CreateFlowBuilderResponse>), 200)]
    public async Task<IActionResult> CreateFlow([FromBody] CreateFlowBuilderRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.CreateFlow(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to create flow", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Builds the request entirely from the route id and the pbxTenantId query value, since a GET
    /// carries no body.
    /// </summary>
    [HttpGet("flows/{flowId}")]
    [ProducesResponseType(typeof(GenericResponse<GetFlowBuilderResponse>), 200)]
    public async Task<IActionResult> GetFlow([FromRoute] string flowId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.GetFlow(new GetFlowBuilderRequest { PbxFlowId = flowId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to get flow", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Paging defaults to page 1 with 20 items and is forwarded unchanged; any bounds on page or
    /// pageSize are left to the service.
    /// </summary>
    [HttpGet("flows")]
    [ProducesResponseType(typeof(GenericResponse<GetAllFlowsBuilderResponse>), 200)]
    public async Task<IActionResult> GetAllFlows(
        [FromQuery] string pbxTenantId,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 20,
        [FromQuery] bool? enabled = null,
        [FromQuery] FlowDefinitionUamRefType? uamRefType = null,
        [FromQuery] string uamRefId = null,
        [FromQuery] string key = null,
        [FromQuery] string parentId = null,
        [FromQuery] string search = null,
        [FromQuery] string[] ids = null,
        [FromQuery] bool? hideGenerated = null,
        CancellationToken cancellationToken = default)
    {
        // Checks the raw search text and ids before any service lookup; a non-null result is the
        // error text and stops the request here.
        string validationError = ListLookupQuery.Validate(search, null, ids);
        if(validationError != null)
        {
            // Returns the validation message as a plain string body, not wrapped in a
            // GenericResponse like the service results.
            return BadRequest(validationError);
        }
        // Search and Ids are cleaned and normalized only after validation passed on the raw
        // values, so the service receives the processed forms.
        var request = new GetAllFlowsBuilderRequest
        {
            PbxTenantId = pbxTenantId,
            Page = page,
            PageSize = pageSize,
            Enabled = enabled,
            UamRefType = uamRefType,
            UamRefId = uamRefId,
            Key = key,
            ParentId = parentId,
            Search = ListLookupQuery.Clean(search),
            Ids = ListLookupQuery.Normalize(ids),
            HideGenerated = hideGenerated
        };
        // The lambda captures the fully built request, so ExecuteAsync only adds the service
        // instance and call context.
        return await ExecuteAsync(f => f.GetAllFlows(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to list flows", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The body carries the changes while the route supplies the flow id.
    /// </summary>
    [HttpPut("flows/{flowId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateFlowBuilderResponse>), 200)]
    public async Task<IActionResult> UpdateFlow([FromRoute] string flowId, [FromBody] UpdateFlowBuilderRequest request, CancellationToken cancellationToken = default)
    {
        // The route id overwrites any PbxFlowId sent in the body, so the URL decides which flow is
        // updated.
        request.PbxFlowId = flowId;
        return await ExecuteAsync(f => f.UpdateFlow(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to update flow", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// tenantCode is optional and stays null when the query omits it.
    /// </summary>
    [HttpDelete("flows/{flowId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteFlowBuilderResponse>), 200)]
    public async Task<IActionResult> DeleteFlow([FromRoute] string flowId, [FromQuery] string pbxTenantId, [FromQuery] string tenantCode = null, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.DeleteFlow(new DeleteFlowBuilderRequest { PbxFlowId = flowId, PbxTenantId = pbxTenantId, TenantCode = tenantCode }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to delete flow", cancellationToken).ConfigureAwait(false);

    // ── Flow steps ─────────────────────────────────────────────

    [HttpGet("flows/{flowId}/steps")]
    [ProducesResponseType(typeof(GenericResponse<ListFlowStepsResponse>), 200)]
    public async Task<IActionResult> ListFlowSteps([FromRoute] string flowId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.ListFlowSteps(new ListFlowStepsRequest { PbxFlowId = flowId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to list flow steps", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// New steps are attached to the flow named in the route.
    /// </summary>
    [HttpPost("flows/{flowId}/steps")]
    [ProducesResponseType(typeof(GenericResponse<CreateFlowStepResponse>), 200)]
    public async Task<IActionResult> CreateFlowStep([FromRoute] string flowId, [FromBody] CreateFlowStepRequest request, CancellationToken cancellationToken = default)
    {
        // Overwrites PbxFlowId in the body so the step is always created under the route's flow.
        request.PbxFlowId = flowId;
        return await ExecuteAsync(f => f.CreateFlowStep(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to create flow step", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Both identifiers come from the route, and the body supplies the remaining step fields.
    /// </summary>
    [HttpPut("flows/{flowId}/steps/{stepId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateFlowStepResponse>), 200)]
    public async Task<IActionResult> UpdateFlowStep([FromRoute] string flowId, [FromRoute] string stepId, [FromBody] UpdateFlowStepRequest request, CancellationToken cancellationToken = default)
    {
        // Assigns both route ids onto the body before dispatch, so any ids sent in the body are
        // ignored.
        request.PbxFlowId = flowId;
        request.PbxStepId = stepId;
        return await ExecuteAsync(f => f.UpdateFlowStep(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to update flow step", cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Like DeleteFlow, takes pbxTenantId and an optional tenantCode from the query alongside both
    /// route ids.
    /// </summary>
    [HttpDelete("flows/{flowId}/steps/{stepId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteFlowStepResponse>), 200)]
    public async Task<IActionResult> DeleteFlowStep([FromRoute] string flowId, [FromRoute] string stepId, [FromQuery] string pbxTenantId, [FromQuery] string tenantCode = null, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.DeleteFlowStep(new DeleteFlowStepRequest { PbxFlowId = flowId, PbxStepId = stepId, PbxTenantId = pbxTenantId, TenantCode = tenantCode }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to delete flow step", cancellationToken).ConfigureAwait(false);

    // ── Applications ───────────────────────────────────────────

    [HttpGet("applications")]
    [ProducesResponseType(typeof(GenericResponse<GetAllFlowApplicationsResponse>), 200)]
    public async Task<IActionResult> GetAllApplications([FromQuery] bool? enabled = null, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.GetAllApplications(new GetAllFlowApplicationsRequest { Enabled = enabled }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to list applications", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// The route segment is passed through as ApplicationName with no tenant parameter, unlike the
    /// flow endpoints.
    /// </summary>
    [HttpGet("applications/{appName}")]
    [ProducesResponseType(typeof(GenericResponse<GetFlowApplicationResponse>), 200)]
    public async Task<IActionResult> GetApplication([FromRoute] string appName, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.GetApplication(new GetFlowApplicationRequest { ApplicationName = appName }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to get application", cancellationToken).ConfigureAwait(false);

    // ── Definitions ────────────────────────────────────────────

    [HttpPost("definitions/save")]
    [ProducesResponseType(typeof(GenericResponse<SaveFlowDefinitionResponse>), 200)]
    public async Task<IActionResult> SaveFlowDefinition([FromBody] SaveFlowDefinitionRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.SaveFlowDefinition(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to save flow definition", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Accepts the same SaveFlowDefinitionRequest type as the save endpoint, so one payload can be
    /// validated and then saved unchanged.
    /// </summary>
    [HttpPost("definitions/validate")]
    [ProducesResponseType(typeof(GenericResponse<ValidateFlowDefinitionResponse>), 200)]
    public async Task<IActionResult> ValidateFlowDefinition([FromBody] SaveFlowDefinitionRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.ValidateFlowDefinition(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to validate flow definition", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// scopeType is a non-nullable enum here, whereas the flow list takes its reference type as an
    /// optional filter.
    /// </summary>
    [HttpGet("definitions/readiness")]
    [ProducesResponseType(typeof(GenericResponse<GetEntityFlowReadinessResponse>), 200)]
    public async Task<IActionResult> GetEntityFlowReadiness([FromQuery] string pbxTenantId, [FromQuery] FlowDefinitionUamRefType scopeType, [FromQuery] string entityId, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.GetEntityFlowReadiness(new GetEntityFlowReadinessRequest { PbxTenantId = pbxTenantId, ScopeType = scopeType, EntityId = entityId }, ConfigureCallContext(_requestData, cancellationToken)), "Failed to get entity flow readiness", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Passes the body straight through, like save, under its own replace route.
    /// </summary>
    [HttpPost("definitions/replace")]
    [ProducesResponseType(typeof(GenericResponse<ReplaceFlowDefinitionResponse>), 200)]
    public async Task<IActionResult> ReplaceFlowDefinition([FromBody] ReplaceFlowDefinitionRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.ReplaceFlowDefinition(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to replace flow definition", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Sits outside the definitions route prefix but goes through the same flow builder service.
    /// </summary>
    [HttpPost("divert/apply")]
    [ProducesResponseType(typeof(GenericResponse<ApplyCallDivertResponse>), 200)]
    public async Task<IActionResult> ApplyCallDivert([FromBody] ApplyCallDivertRequest request, CancellationToken cancellationToken = default)
        => await ExecuteAsync(f => f.ApplyCallDivert(request, ConfigureCallContext(_requestData, cancellationToken)), "Failed to apply call divert", cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Generic over the response payload so every action shares one path for discovery, error
    /// mapping and logging while keeping its typed GenericResponse.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(Func<ICallFlowBuilderService, Task<GenericResponse<T>>> action, string errorMessage, CancellationToken cancellationToken)
    {
        try
        {
            // Service resolution is inside the try, so a discovery failure is logged and returned
            // as a 400 like any other exception.
            var service = await _flowBuilderDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // When discovery yields no instance, the base FormatResponse builds the reply from a
            // ServiceNotAvaliableResponse naming the missing interface.
            if(service == null) return FormatResponse(new ServiceNotAvaliableResponse(nameof(ICallFlowBuilderService)), nameof(ExecuteAsync));
            // The call context is built only at this point, when the lambda runs, after a service
            // has been found.
            var result = await action(service).ConfigureAwait(false);
            // IsError is compared with true, so a null flag counts as success and gives a 200 with
            // the result.
            return result.IsError == true ? BadRequest(result) : Ok(result);
        } catch(Exception ex)
        {
            // Logs the action-specific message as a structured property with the exception
            // attached.
            _logger.LogError(ex, "{Message}", errorMessage);
            // Builds the body as the message, a period and the exception text, e.g. "Failed to
            // list flows. " plus the exception message; cancellations are caught here too and come
            // back as 400.
            return BadRequest(errorMessage + ". " + ex.Message);
        }
    }
}
