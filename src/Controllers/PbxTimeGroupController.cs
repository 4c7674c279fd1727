/*
 * Exposes create, update, get, paged list and delete for PBX time groups over HTTP, forwarding
 * each call to an ITimeGroupService found through service discovery. Every action builds or
 * completes a request object, then hands a lambda to ExecuteAsync together with a failure message.
 * ExecuteAsync resolves the service, runs the lambda with a call context built from the
 * per-request data and the cancellation token, and turns the service's GenericResponse into 200,
 * 400 or 409. No state is kept between requests beyond the injected dependencies.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.TimeGroup;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// The attribute sits on the class, so every action requires an authenticated caller.
/// </summary>
[Authorize]
public class PbxTimeGroupController : ApiController
{
	/// <summary>
	/// The service is looked up on each call inside ExecuteAsync, not once here, so a request can
	/// find it absent even if earlier requests succeeded.
	/// </summary>
	private readonly IDiscoverableService<ITimeGroupService> _timeGroupDiscovery;
	private readonly IRequestData _requestData;
	private readonly ILogger<PbxTimeGroupController> _logger;

	public PbxTimeGroupController(
		IDiscoverableService<ITimeGroupService> timeGroupDiscovery,
		ILogger<PbxTimeGroupController> logger,
		IRequestData requestData) : base(logger)
	{
		_timeGroupDiscovery = timeGroupDiscovery;
		_logger = logger;
		_requestData = requestData;
	}

	[HttpPost]
	[ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Create([FromBody] CreateTimeGroupRequest request, CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.CreateTimeGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to create time group", cancellationToken).ConfigureAwait(false);
	}

	[HttpPatch("{timeGroupId}")]
	[ProducesResponseType(typeof(GenericResponse<UpdateTimeGroupResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<UpdateTimeGroupResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Update([FromRoute] string timeGroupId, [FromBody] UpdateTimeGroupRequest request, CancellationToken cancellationToken = default)
	{
		// The id from the route overwrites any id sent in the body, so the URL decides which time
		// group is updated. This must happen before the lambda runs, because the lambda passes
		// this same request object.
		request.PbxTimeGroupId = timeGroupId;
		return await ExecuteAsync(
			svc => svc.UpdateTimeGroup(request, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to update time group", cancellationToken).ConfigureAwait(false);
	}

	[HttpGet("{timeGroupId}")]
	[ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Get([FromRoute] string timeGroupId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
	{
		// The tenant id comes only from the query string and is passed on unchecked.
		return await ExecuteAsync(
			svc => svc.GetTimeGroup(new GetTimeGroupRequest { PbxTimeGroupId = timeGroupId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to get time group", cancellationToken).ConfigureAwait(false);
	}

	[HttpGet]
	[ProducesResponseType(typeof(GenericResponse<GetAllTimeGroupsResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<GetAllTimeGroupsResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> GetAll([FromQuery] string pbxTenantId, [FromQuery] int page = 1, [FromQuery] int pageSize = 50, CancellationToken cancellationToken = default)
	{
		// Paging values are forwarded without clamping: a call without query values asks for page
		// 1 with 50 items, and page=0 or pageSize=-5 reach the service unchanged.
		return await ExecuteAsync(
			svc => svc.GetAllTimeGroups(new GetAllTimeGroupsRequest { PbxTenantId = pbxTenantId, Page = page, PageSize = pageSize }, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to get all time groups", cancellationToken).ConfigureAwait(false);
	}

	[HttpDelete("{timeGroupId}")]
	[ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Delete([FromRoute] string timeGroupId, [FromQuery] string pbxTenantId, CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.DeleteTimeGroup(new DeleteTimeGroupRequest { PbxTimeGroupId = timeGroupId, PbxTenantId = pbxTenantId }, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to delete time group", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The helper shared by every action. The lambda picks the service method and builds its
	/// request, and errorMessage is used only when an exception escapes.
	/// </summary>
	private async Task<IActionResult> ExecuteAsync<T>(
		Func<ITimeGroupService, Task<GenericResponse<T>>> action,
		string errorMessage, CancellationToken cancellationToken)
	{
		try
		{
			var service = await _timeGroupDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
			// If discovery yields no instance, the lambda is never run and the caller gets the
			// base class's not-available response.
			if (service == null)
				return FormatResponse(new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse(nameof(ITimeGroupService)));

			var response = await action(service).ConfigureAwait(false);
			// Only an IsError of true counts as a failure. Any other value sends the response back
			// with 200.
			if (response.IsError == true)
			{
				// The code is compared ignoring case, so "pbx_asset_in_use" also gives 409. A null
				// Error makes the comparison false, so the result falls through to 400.
				if (string.Equals(response.Error?.ErrorCode, "PBX_ASSET_IN_USE", StringComparison.OrdinalIgnoreCase))
					return StatusCode(StatusCodes.Status409Conflict, response);
				return BadRequest(response);
			}

			return Ok(response);
		}
		catch (Exception ex)
		{
			// Any exception is caught here, including those from discovery and cancellation.
			_logger.LogError(ex, "{Message}", errorMessage);
			// The 400 body here is a plain string rather than a GenericResponse, for example
			// "Failed to delete time group. " followed by the exception text.
			return BadRequest(errorMessage + ". " + ex.Message);
		}
	}
}
