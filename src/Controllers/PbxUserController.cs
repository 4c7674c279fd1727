/*
 * Exposes PBX user operations over HTTP: create, dial-out options lookup, get, paged list, update,
 * delete and setting the outbound caller ID. Each is forwarded to an IPbxUserService obtained
 * through service discovery. Each action builds or completes a request object and passes a lambda
 * to ExecuteAsync. ExecuteAsync resolves the service, calls it with a call context made from the
 * per-request data and cancellation token, and maps the GenericResponse to 200 or 400. Unlike the
 * time group controller, every service error becomes 400, with no 409 case.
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
using cyvitix.telephony.contract.Models.User;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Applied at class level, so every user action needs an authenticated caller.
/// </summary>
[Authorize]
public class PbxUserController : ApiController
{
	/// <summary>
	/// Resolved per call in ExecuteAsync, so service availability is checked on every request.
	/// </summary>
	private readonly IDiscoverableService<IPbxUserService> _pbxUserDiscovery;
	private readonly IRequestData _requestData;
	private readonly ILogger<PbxUserController> _logger;

	public PbxUserController(
		IDiscoverableService<IPbxUserService> pbxUserDiscovery,
		ILogger<PbxUserController> logger,
		IRequestData requestData) : base(logger)
	{
		_pbxUserDiscovery = pbxUserDiscovery;
		_logger = logger;
		_requestData = requestData;
	}

	[HttpPost]
	[ProducesResponseType(typeof(GenericResponse<CreateUserResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<CreateUserResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Create([FromBody] CreateUserRequest request, CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.CreateUser(request, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to create user", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The literal "dial-out-options" segment outranks the "{pbxUserId}" template in ASP.NET Core
	/// routing, so this path never reaches Get as a user id.
	/// </summary>
	[HttpGet("dial-out-options")]
	[ProducesResponseType(typeof(GenericResponse<GetUserPbxDialOutOptionsResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<GetUserPbxDialOutOptionsResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> GetDialOutOptions(
		[FromQuery] string tenantCode,
		[FromQuery] string uamUserId,
		CancellationToken cancellationToken = default)
	{
		// Both values come from the query string and are copied into the request without
		// validation.
		return await ExecuteAsync(
			svc => svc.GetUserPbxDialOutOptions(new GetUserPbxDialOutOptionsRequest
			{
				TenantCode = tenantCode,
				UamUserId = uamUserId,
			}, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to get PBX dial-out options", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The tenant code is optional here and is forwarded as null when the query string leaves it
	/// out.
	/// </summary>
	[HttpGet("{pbxUserId}")]
	[ProducesResponseType(typeof(GenericResponse<GetUserResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<GetUserResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Get(
		[FromRoute] string pbxUserId,
		[FromQuery] string tenantCode = null,
		CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.GetUser(new GetUserRequest { PbxUserId = pbxUserId, TenantCode = tenantCode }, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to get user", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The tenant filter is optional, and page and pageSize default to 1 and 50. Neither is
	/// range-checked before the service sees it.
	/// </summary>
	[HttpGet]
	[ProducesResponseType(typeof(GenericResponse<GetAllUsersResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<GetAllUsersResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> GetAll(
		[FromQuery] string pbxTenantId = null,
		[FromQuery] int page = 1,
		[FromQuery] int pageSize = 50,
		CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.GetAllUsers(new GetAllUsersRequest { PbxTenantId = pbxTenantId, Page = page, PageSize = pageSize }, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to get all users", cancellationToken).ConfigureAwait(false);
	}

	[HttpPatch("{pbxUserId}")]
	[ProducesResponseType(typeof(GenericResponse<UpdateUserResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<UpdateUserResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Update([FromRoute] string pbxUserId, [FromBody] UpdateUserRequest request, CancellationToken cancellationToken = default)
	{
		// The route id replaces whatever PbxUserId the body carried, before the lambda captures
		// the request, so the URL names the user being updated.
		request.PbxUserId = pbxUserId;
		return await ExecuteAsync(
			svc => svc.UpdateUser(request, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to update user", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// deleteFlows and deleteExtension default to true, so a bare DELETE with only tenantCode sends
	/// both flags as true. A caller must pass false explicitly to keep them.
	/// </summary>
	[HttpDelete("{pbxUserId}")]
	[ProducesResponseType(typeof(GenericResponse<DeleteUserResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<DeleteUserResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> Delete(
		[FromRoute] string pbxUserId,
		[FromQuery] string tenantCode,
		[FromQuery] string pbxTenantId = null,
		[FromQuery] bool deleteFlows = true,
		[FromQuery] bool deleteExtension = true,
		CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.DeleteUser(new DeleteUserRequest
			{
				PbxUserId = pbxUserId,
				TenantCode = tenantCode,
				PbxTenantId = pbxTenantId,
				DeleteFlows = deleteFlows,
				DeleteExtension = deleteExtension,
			}, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to delete user", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// No id appears in this route, so the body alone identifies what is changed. The request is
	/// forwarded as received.
	/// </summary>
	[HttpPatch("set-outbound-callerid")]
	[ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), 200)]
	[ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), StatusCodes.Status400BadRequest)]
	public async Task<IActionResult> SetOutboundCallerId([FromBody] SetOutboundCallerIdRequest request, CancellationToken cancellationToken = default)
	{
		return await ExecuteAsync(
			svc => svc.SetOutboundCallerId(request, ConfigureCallContext(_requestData, cancellationToken)),
			"Failed to set outbound caller ID", cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// Same flow as the time group helper: discover the service, return the not-available response
	/// if none is found, invoke the lambda, then map the result.
	/// </summary>
	private async Task<IActionResult> ExecuteAsync<T>(
		Func<IPbxUserService, Task<GenericResponse<T>>> action,
		string errorMessage, CancellationToken cancellationToken)
	{
		try
		{
			var service = await _pbxUserDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
			if (service == null)
				return FormatResponse(new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse(nameof(IPbxUserService)));

			var response = await action(service).ConfigureAwait(false);
			// Every error flagged by the service, whatever its ErrorCode, becomes 400 with the
			// full GenericResponse as body.
			if (response.IsError == true)
				return BadRequest(response);

			return Ok(response);
		}
		catch (Exception ex)
		{
			// Exceptions from discovery, the service call or cancellation all end here.
			_logger.LogError(ex, "{Message}", errorMessage);
			// The reply is a plain-string 400 joining the action's message and the exception text,
			// such as "Failed to get user. " plus the message, rather than a GenericResponse.
			return BadRequest(errorMessage + ". " + ex.Message);
		}
	}
}
