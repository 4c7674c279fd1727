/*
 * Exposes HTTP endpoints that forward telephony administration requests to backend services found
 * at request time through discovery handles. The requests cover SIP tokens, tenants,
 * announcements, time groups, phone numbers, users, flows, extensions and voicemail boxes. Each
 * action follows the same path: look up the needed service, stop with an unavailability response
 * if discovery returns null, build a call context from the shared request data and the
 * cancellation token, log, call the service, then map a result whose IsError is true to 400 and
 * any other result to 200. The private Resolve helpers wrap a lookup in a (Service, Failure) pair,
 * so callers return Failure when it is set and otherwise use Service. Any exception thrown along
 * the way is logged and turned into a 400 whose body is a message string rather than a service
 * response.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using MediatR;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Announcement;
using cyvitix.telephony.contract.Models.TimeGroup;
using cyvitix.telephony.contract.Models.Tenant;
using cyvitix.telephony.contract.Models.Extension;
using cyvitix.telephony.contract.Models.Flow;
using cyvitix.telephony.contract.Models.Data;
using cyvitix.telephony.contract.Models.User;
using cyvitix.telephony.contract.Models.PhoneNumber;
using cyvitix.telephony.contract.Models.VoicemailBox;

namespace cyvitix.telephony.contract.Controllers
{
    /// <summary>
    /// Set on the class with no policy or roles, so it covers every action below. None of them opts
    /// out, so each endpoint requires a caller authenticated under the application's default
    /// authorization policy.
    /// </summary>
    [Authorize]
    public class TelephonyController : ApiController
    {
        /// <summary>
        /// The controller holds discovery handles rather than service instances. Each action asks
        /// for its service on every request and handles a null result there, instead of receiving a
        /// ready instance from the constructor. The announcement, time-group, flow, extension and
        /// voicemail actions also look this one up before resolving their own service.
        /// </summary>
        private readonly IDiscoverableService<ITelephonyService> _telephonyDiscovery;
        private readonly IDiscoverableService<IAnnouncementService> _announcementDiscovery;
        private readonly IDiscoverableService<ITimeGroupService> _timeGroupDiscovery;
        private readonly IDiscoverableService<IVoicemailBoxService> _voicemailBoxDiscovery;
        private readonly IDiscoverableService<IExtensionService> _extensionDiscovery;
        private readonly IDiscoverableService<IFlowService> _flowDiscovery;
        private readonly IDiscoverableService<IPbxUserService> _pbxUserDiscovery;
        private readonly IDiscoverableService<IPhoneNumberService> _phoneNumberDiscovery;
        /// <summary>
        /// Per-request data handed to ConfigureCallContext before every service call.
        /// GetAllExtensions also reads its TenantCode directly, as the fallback when no tenant code
        /// is given in the query.
        /// </summary>
        private readonly IRequestData _requestData;
        private readonly IMediator _mediator;
        private readonly ILogger<TelephonyController> _logger;

        /// <summary>
        /// All dependencies arrive through dependency injection. The logger goes both to the
        /// ApiController base and into _logger, so this class and its base write through the same
        /// ILogger&lt;TelephonyController&gt;.
        /// </summary>
        public TelephonyController(
            IDiscoverableService<ITelephonyService> telephonyDiscovery,
            IDiscoverableService<IAnnouncementService> announcementDiscovery,
            IDiscoverableService<ITimeGroupService> timeGroupDiscovery,
            IDiscoverableService<IVoicemailBoxService> voicemailBoxDiscovery,
            IDiscoverableService<IExtensionService> extensionDiscovery,
            IDiscoverableService<IFlowService> flowDiscovery,
            IDiscoverableService<IPbxUserService> pbxUserDiscovery,
            IDiscoverableService<IPhoneNumberService> phoneNumberDiscovery,
            ILogger<TelephonyController> logger,
            IMediator mediator,
            IRequestData requestData)
            : base(logger)
        {
            _logger = logger;
            _telephonyDiscovery = telephonyDiscovery;
            _announcementDiscovery = announcementDiscovery;
            _timeGroupDiscovery = timeGroupDiscovery;
            _voicemailBoxDiscovery = voicemailBoxDiscovery;
            _extensionDiscovery = extensionDiscovery;
            _flowDiscovery = flowDiscovery;
            _pbxUserDiscovery = pbxUserDiscovery;
            _phoneNumberDiscovery = phoneNumberDiscovery;
            _requestData = requestData;
            _mediator = mediator;
        }

        /// <summary>
        /// Get SIP token for telephony service
        /// </summary>
        [HttpGet]
        [Route("token")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 500)]
        public async Task<IActionResult> GetToken(CancellationToken cancellationToken = default)
        {
            // The try covers discovery, context building and the service call. An exception from
            // any of them ends in the catch below as a 400 instead of propagating to the
            // framework. That includes an OperationCanceledException raised through the token.
            try
            {
                // Discovery can return null when no ITelephonyService instance is reachable. That
                // case is handled as an ordinary response, not as an exception.
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                // Here unavailability is reported through the base class FormatResponse with a
                // ServiceNotAvaliableResponse naming the interface. The tenant, flow, extension
                // and voicemail actions further down instead return StatusCode 503 with a text
                // body. The body a client receives for the same condition therefore depends on
                // which action it called.
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(GetToken));

                // The context is built only after the service is known to exist.
                // ConfigureCallContext comes from the base class and combines the per-request
                // _requestData with the cancellation token that travels into the downstream call.
                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}]:", nameof(GetToken));
                // GetSipTokenRequest is sent with no properties set here, so the only per-request
                // input to this call is the context built above.
                var result = await telephonyService.GetSipToken(new GetSipTokenRequest(), context).ConfigureAwait(false);
                // IsError is compared with true explicitly, so a false value goes out as 200. If
                // the property type allows null, a null value is also treated as success and
                // returned through Ok.
                if (result.IsError == true)
                {
                    // The failed result becomes the 400 body unchanged, so the client receives the
                    // service's own error payload rather than a message built in this controller.
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                // The exception object goes to the log with the structured Method property. The
                // response below carries only ex.Message, not the stack trace or inner exceptions.
                _logger.LogError(ex, "[{Method}] Failed to issue SIP token", nameof(GetToken));
                // Unlike the IsError path, this 400 body is a plain string, not a GenericResponse.
                // Clients that receive status 400 from these endpoints can therefore get either
                // body shape.
                return BadRequest("Failed to process the incoming voice call. " + ex.Message);
            }
        }

        /// <summary>
        /// Shares the token template with GetToken, and the HTTP verb selects between the two
        /// actions. GET takes no input, while POST reads the organisation and user from the JSON
        /// body. The declared response types are API description metadata only; the code here
        /// returns 200, 400, or whatever FormatResponse produces.
        /// </summary>
        [HttpPost]
        [Route("token")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 404)]
        [ProducesResponseType(typeof(GenericResponse<GetSipTokenResponse>), 500)]
        public async Task<IActionResult> GetTokenByOrg([FromBody] Models.Data.GetSipTokenByOrgRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                // The body fields are read before discovery, so this entry is written even when
                // the service lookup fails. If model binding left request null, this dereference
                // would throw, and the catch would return a 400.
                _logger.LogInformation("[{Method}] OrgId={OrgId}, Email={Email}",
                    nameof(GetTokenByOrg), request.OrgId, request.UserEmail);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(GetTokenByOrg));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}]:", nameof(GetToken));
                // The bound body object is forwarded as received. Nothing in this action checks
                // OrgId or UserEmail before the call.
                var result = await telephonyService.GetSipTokenByOrg(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to issue SIP token by org", nameof(GetTokenByOrg));
                return BadRequest("Failed to issue SIP token. " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a tenant through ITelephonyService directly. Unlike the tenant actions further
        /// down, an undiscoverable service is reported here through FormatResponse rather than a
        /// bare 503.
        /// </summary>
        [HttpPost("tenant-setting")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<Models.Tenant.CreateTenantResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<Models.Tenant.CreateTenantResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<Models.Tenant.CreateTenantResponse>), 500)]
        public async Task<IActionResult> AddTenant([FromBody] Models.Tenant.CreateTenantRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(AddTenant));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // The @ prefix on the placeholder asks logging providers that support it to
                // destructure the whole request object into properties, instead of formatting it
                // with ToString.
                _logger.LogInformation("[{Method}][request]: {@CreateTenantRequest}", nameof(AddTenant), request);

                // The request reaches the service exactly as bound. Unlike UpdateTenant, no
                // identifier from the route or the request data is merged in here.
                var result = await telephonyService.AddTenant(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create tenant", nameof(AddTenant));
                return BadRequest("Failed to create tenant. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new announcement (Internal Service)
        /// </summary>
        [Obsolete("Use PbxAnnouncementController instead.")]
        [HttpPost("announcement")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 500)]
        public async Task<IActionResult> CreateAnnouncement([FromBody] CreateAnnouncementRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                // Although the work goes to IAnnouncementService, the telephony service must be
                // discoverable first. If it is not, the response names ITelephonyService and the
                // announcement service is never resolved.
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(CreateAnnouncement));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // Only whether an audio file is attached is logged, as the boolean result of the
                // null test. The file content never reaches the log.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, AnnouncementType={AnnouncementType}, HasAudioFile={HasAudioFile}",
                    nameof(CreateAnnouncement), request.TenantCode, request.AnnouncementType, request.AudioFile != null);

                // When discovery found nothing, the returned pair has Service null and Failure
                // holding a ready response. That is why Failure is tested before Service is
                // touched.
                var announcementService = await ResolveAnnouncementServiceAsync(cancellationToken);
                if (announcementService.Failure != null)
                    return announcementService.Failure;

                // The null-forgiving operator relies on the Failure check above. Past that return,
                // the helper has handed back the discovered instance.
                var result = await announcementService.Service!.CreateAnnouncement(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create announcement", nameof(CreateAnnouncement));
                return BadRequest("Failed to create announcement. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update announcement (Internal Service)
        /// </summary>
        [Obsolete("Use PbxAnnouncementController instead.")]
        [HttpPatch("announcement")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 500)]
        public async Task<IActionResult> UpdateAnnouncement([FromBody] UpdateAnnouncementRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(UpdateAnnouncement));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // Only the tenant code is logged, so the fields being changed stay out of the log
                // entry.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}", nameof(UpdateAnnouncement), request.TenantCode);

                var announcementService = await ResolveAnnouncementServiceAsync(cancellationToken);
                if (announcementService.Failure != null)
                    return announcementService.Failure;

                var result = await announcementService.Service!.UpdateAnnouncement(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update announcement", nameof(UpdateAnnouncement));
                return BadRequest("Failed to update announcement. " + ex.Message);
            }
        }

        /// <summary>
        /// Get announcement by ID, tenant code or announcement type (Internal Service)
        /// </summary>
        [Obsolete("Use PbxAnnouncementController instead.")]
        [HttpGet("announcement")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAnnouncementResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<GetAnnouncementResponse>), 500)]
        public async Task<IActionResult> GetAnnouncement(
            [FromQuery] string? announcementId = null,
            [FromQuery] string? tenantCode = null,
            [FromQuery] string? announcementType = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(GetAnnouncement));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // The three query parameters are optional and copied as given, nulls included.
                // This action does not check which combination is needed to identify an
                // announcement. For example, ?tenantCode=T1 alone yields a request with
                // PbxAnnouncementId and AnnouncementType both null.
                var request = new GetAnnouncementRequest
                {
                    PbxAnnouncementId = announcementId,
                    TenantCode = tenantCode,
                    AnnouncementType = announcementType
                };

                _logger.LogInformation("[{Method}][request]: {@GetAnnouncementRequest}", nameof(GetAnnouncement), request);

                var announcementService = await ResolveAnnouncementServiceAsync(cancellationToken);
                if (announcementService.Failure != null)
                    return announcementService.Failure;

                var result = await announcementService.Service!.GetAnnouncement(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get announcement", nameof(GetAnnouncement));
                return BadRequest("Failed to get announcement. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete announcement by ID (Internal Service)
        /// </summary>
        [Obsolete("Use PbxAnnouncementController instead.")]
        [HttpDelete("announcement/{announcementId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteAnnouncementResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<DeleteAnnouncementResponse>), 500)]
        public async Task<IActionResult> DeleteAnnouncement([FromRoute] string announcementId, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(DeleteAnnouncement));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // The id comes only from the route segment. DELETE announcement/abc builds a
                // request with PbxAnnouncementId "abc" and nothing else set.
                var request = new DeleteAnnouncementRequest
                {
                    PbxAnnouncementId = announcementId
                };

                _logger.LogInformation("[{Method}][request]: {@DeleteAnnouncementRequest}", nameof(DeleteAnnouncement), request);

                var announcementService = await ResolveAnnouncementServiceAsync(cancellationToken);
                if (announcementService.Failure != null)
                    return announcementService.Failure;

                var result = await announcementService.Service!.DeleteAnnouncement(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete announcement", nameof(DeleteAnnouncement));
                return BadRequest("Failed to delete announcement. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new time group
        /// </summary>
        [Obsolete("Use PbxTimeGroupController instead.")]
        [HttpPost("time-group")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 500)]
        public async Task<IActionResult> CreateTimeGroup([FromBody] CreateTimeGroupRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(CreateTimeGroup));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // request.Rules?.Count ?? 0 keeps this log call from throwing when Rules is
                // absent. A null list logs RuleCount=0, and a list of three rules logs 3.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, Name={Name}, RuleCount={RuleCount}",
                    nameof(CreateTimeGroup), request.TenantCode, request.Name, request.Rules?.Count ?? 0);

                var timeGroupService = await ResolveTimeGroupServiceAsync(cancellationToken);
                if (timeGroupService.Failure != null)
                    return timeGroupService.Failure;

                var result = await timeGroupService.Service!.CreateTimeGroup(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create time group", nameof(CreateTimeGroup));
                return BadRequest("Failed to create time group. " + ex.Message);
            }
        }

        /// <summary>
        /// Update an existing time group
        /// </summary>
        [Obsolete("Use PbxTimeGroupController instead.")]
        [HttpPatch("time-group")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreateTimeGroupResponse>), 500)]
        public async Task<IActionResult> UpdateTimeGroup([FromBody] UpdateTimeGroupRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(UpdateTimeGroup));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // The time group id is read from the body. This PATCH route has no path segment
                // for an id, so unlike UpdateTenant or UpdateUser nothing is copied into the
                // request before the call.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, TimeGroupId={TimeGroupId}, Name={Name}, RuleCount={RuleCount}",
                    nameof(UpdateTimeGroup), request.TenantCode, request.PbxTimeGroupId, request.Name, request.Rules?.Count ?? 0);

                var timeGroupService = await ResolveTimeGroupServiceAsync(cancellationToken);
                if (timeGroupService.Failure != null)
                    return timeGroupService.Failure;

                var result = await timeGroupService.Service!.UpdateTimeGroup(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update time group", nameof(UpdateTimeGroup));
                return BadRequest("Failed to update time group. " + ex.Message);
            }
        }

        /// <summary>
        /// Get a time group by ID
        /// </summary>
        [Obsolete("Use PbxTimeGroupController instead.")]
        [HttpGet("time-group/{timeGroupId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), 404)]
        [ProducesResponseType(typeof(GenericResponse<GetTimeGroupResponse>), 500)]
        public async Task<IActionResult> GetTimeGroup([FromRoute] string timeGroupId, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(GetTimeGroup));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}][request]: TimeGroupId={TimeGroupId}", nameof(GetTimeGroup), timeGroupId);

                // Built after logging, from the route value alone. No tenant code is passed, so
                // GET time-group/tg1 sends a request whose only set field is PbxTimeGroupId "tg1".
                var request = new GetTimeGroupRequest
                {
                    PbxTimeGroupId = timeGroupId
                };

                var timeGroupService = await ResolveTimeGroupServiceAsync(cancellationToken);
                if (timeGroupService.Failure != null)
                    return timeGroupService.Failure;

                var result = await timeGroupService.Service!.GetTimeGroup(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get time group", nameof(GetTimeGroup));
                return BadRequest("Failed to get time group. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete a time group
        /// </summary>
        [Obsolete("Use PbxTimeGroupController instead.")]
        [HttpDelete("time-group/{timeGroupId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), 404)]
        [ProducesResponseType(typeof(GenericResponse<DeleteTimeGroupResponse>), 500)]
        public async Task<IActionResult> DeleteTimeGroup([FromRoute] string timeGroupId, CancellationToken cancellationToken = default)
        {
            try
            {
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return FormatResponse(
                        new ServiceNotAvaliableResponse(nameof(ITelephonyService)),
                        nameof(DeleteTimeGroup));

                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}][request]: TimeGroupId={TimeGroupId}", nameof(DeleteTimeGroup), timeGroupId);

                var request = new DeleteTimeGroupRequest
                {
                    PbxTimeGroupId = timeGroupId
                };

                var timeGroupService = await ResolveTimeGroupServiceAsync(cancellationToken);
                if (timeGroupService.Failure != null)
                    return timeGroupService.Failure;

                var result = await timeGroupService.Service!.DeleteTimeGroup(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete time group", nameof(DeleteTimeGroup));
                return BadRequest("Failed to delete time group. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new phone number
        /// </summary>
        [Obsolete("Use PbxPhoneNumberController instead.")]
        [HttpPost("phone-number")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreatePhoneNumberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreatePhoneNumberResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<CreatePhoneNumberResponse>), 500)]
        public async Task<IActionResult> CreatePhoneNumber([FromBody] CreatePhoneNumberRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                // The phone-number actions skip the ITelephonyService lookup and resolve only the
                // phone number service. They can therefore return 200 while the telephony service
                // is undiscoverable.
                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, PhoneNumber={PhoneNumber}",
                    nameof(CreatePhoneNumber), request.TenantCode, request.PhoneNumber);

                var phoneNumberService = await ResolvePhoneNumberServiceAsync(cancellationToken);
                if (phoneNumberService.Failure != null)
                    return phoneNumberService.Failure;

                var result = await phoneNumberService.Service!.CreatePhoneNumber(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create phone number", nameof(CreatePhoneNumber));
                return BadRequest("Failed to create phone number. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update phone number - Assign to user
        /// </summary>
        [Obsolete("Use PbxPhoneNumberController instead.")]
        [HttpPatch("phone-number/assign")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<AssignPhoneNumberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<AssignPhoneNumberResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<AssignPhoneNumberResponse>), 500)]
        public async Task<IActionResult> AssignPhoneNumber([FromBody] AssignPhoneNumberRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var context = ConfigureCallContext(_requestData, cancellationToken);

                // The template labels the user as {UsedByType}/{UsedById}, filled from UsedByType
                // and PbxUserId. The body itself is forwarded unchanged, so the assignment target
                // is whatever the client sent.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, PhoneNumber={PhoneNumber}, UsedBy={UsedByType}/{UsedById}",
                    nameof(AssignPhoneNumber), request.TenantCode, request.PhoneNumber, request.UsedByType, request.PbxUserId);

                var phoneNumberService = await ResolvePhoneNumberServiceAsync(cancellationToken);
                if (phoneNumberService.Failure != null)
                    return phoneNumberService.Failure;

                var result = await phoneNumberService.Service!.AssignPhoneNumber(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to assign phone number", nameof(AssignPhoneNumber));
                return BadRequest("Failed to assign phone number. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update phone number - Release from user
        /// </summary>
        [Obsolete("Use PbxPhoneNumberController instead.")]
        [HttpPatch("phone-number/release")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<ReleasePhoneNumberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<ReleasePhoneNumberResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<ReleasePhoneNumberResponse>), 500)]
        public async Task<IActionResult> ReleasePhoneNumber([FromBody] ReleasePhoneNumberRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var context = ConfigureCallContext(_requestData, cancellationToken);

                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, PhoneNumber={PhoneNumber}",
                    nameof(ReleasePhoneNumber), request.TenantCode, request.PhoneNumber);

                var phoneNumberService = await ResolvePhoneNumberServiceAsync(cancellationToken);
                if (phoneNumberService.Failure != null)
                    return phoneNumberService.Failure;

                var result = await phoneNumberService.Service!.ReleasePhoneNumber(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to release phone number", nameof(ReleasePhoneNumber));
                return BadRequest("Failed to release phone number. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete phone number
        /// </summary>
        [Obsolete("Use PbxPhoneNumberController instead.")]
        [HttpDelete("phone-number")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeletePhoneNumberResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeletePhoneNumberResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<DeletePhoneNumberResponse>), 500)]
        public async Task<IActionResult> DeletePhoneNumber([FromBody] DeletePhoneNumberRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                var context = ConfigureCallContext(_requestData, cancellationToken);

                // This DELETE takes its request from a JSON body rather than from the route or
                // query, so clients must send a body with the DELETE. ForceDelete is logged so a
                // forced removal shows up in the log entry, and the service call receives the flag
                // as sent.
                _logger.LogInformation("[{Method}][request]: TenantCode={TenantCode}, PhoneNumber={PhoneNumber}, ForceDelete={ForceDelete}",
                    nameof(DeletePhoneNumber), request.TenantCode, request.PhoneNumber, request.ForceDelete);

                var phoneNumberService = await ResolvePhoneNumberServiceAsync(cancellationToken);
                if (phoneNumberService.Failure != null)
                    return phoneNumberService.Failure;

                var result = await phoneNumberService.Service!.DeletePhoneNumber(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete phone number", nameof(DeletePhoneNumber));
                return BadRequest("Failed to delete phone number. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new user
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpPost("user")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateUserResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateUserResponse>), 400)]
        public async Task<IActionResult> CreateUser(
            [FromBody] CreateUserRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // Like the phone-number actions, the user actions do not look up
                // ITelephonyService; only the PBX user service has to be discoverable.
                _logger.LogInformation(
                    "[{Method}] Creating user for tenant {TenantCode}, UserId: {UserId}",
                    nameof(CreateUser), request.TenantCode, request.FirstName);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                var result = await pbxUserService.Service!.CreateUser(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create user", nameof(CreateUser));
                return BadRequest("Failed to create user. " + ex.Message);
            }
        }

        /// <summary>
        /// Get tenant by code or ID
        /// </summary>
        [HttpGet("tenant")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetTenantResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetTenantResponse>), 400)]
        public async Task<IActionResult> GetTenant(
            [FromQuery] string? code = null,
            [FromQuery] string? id = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting tenant. Code: {Code}, Id: {Id}",
                    nameof(GetTenant), code, id);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                // Returns 503 directly with a text body. This is the one status besides 200 and
                // 400 that the tenant actions produce, and it is not among the declared response
                // types.
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // Both query values are forwarded, and either or both may be null. With neither
                // given, the request still goes out with Code and PbxTenantId null, and the
                // response depends on the service's IsError.
                var result = await telephonyService.GetTenant(new GetTenantRequest
                {
                    Code = code,
                    PbxTenantId = id,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get tenant", nameof(GetTenant));
                return BadRequest("Failed to get tenant. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all tenants
        /// </summary>
        [HttpGet("tenant/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllTenantsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllTenantsResponse>), 400)]
        public async Task<IActionResult> GetAllTenants(
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting all tenants. Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllTenants), page, pageSize);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // Paging values pass through with no range check in this action. page=0 or
                // pageSize=-1 reach the service as given, and omitting both sends 1 and 50.
                var result = await telephonyService.GetAllTenants(new GetAllTenantsRequest
                {
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all tenants", nameof(GetAllTenants));
                return BadRequest("Failed to get all tenants. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update tenant
        /// </summary>
        [HttpPatch("tenant/{id}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<UpdateTenantResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateTenantResponse>), 400)]
        public async Task<IActionResult> UpdateTenant(
            [FromRoute] string id,
            [FromBody] UpdateTenantRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // The route id is written into the bound body before anything else, so it
                // overrides any PbxTenantId the client put in the body. For example, PATCH
                // tenant/t2 with a body PbxTenantId of "t1" sends an update for t2. A null body
                // makes this assignment throw, which the catch returns as a 400.
                request.PbxTenantId = id;

                _logger.LogInformation(
                    "[{Method}] Updating tenant {Id}",
                    nameof(UpdateTenant), id);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);

                var result = await telephonyService.UpdateTenant(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update tenant", nameof(UpdateTenant));
                return BadRequest("Failed to update tenant. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete tenant
        /// </summary>
        [HttpDelete("tenant/{id}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteTenantResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteTenantResponse>), 400)]
        public async Task<IActionResult> DeleteTenant(
            [FromRoute] string id,
            [FromQuery] bool cascadeDelete = false,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Deleting tenant {Id}, CascadeDelete: {CascadeDelete}",
                    nameof(DeleteTenant), id, cascadeDelete);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);

                // cascadeDelete defaults to false, so a plain DELETE tenant/{id} sends
                // CascadeDelete false. A caller must add ?cascadeDelete=true to request the
                // cascade.
                var result = await telephonyService.DeleteTenant(new DeleteTenantRequest
                {
                    PbxTenantId = id,
                    CascadeDelete = cascadeDelete,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete tenant", nameof(DeleteTenant));
                return BadRequest("Failed to delete tenant. " + ex.Message);
            }
        }

        /// <summary>
        /// Get user by PBX user ID
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpGet("user/{pbxUserId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetUserResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetUserResponse>), 400)]
        public async Task<IActionResult> GetUser(
            [FromRoute] string pbxUserId,
            [FromQuery] string? tenantCode = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // GET user/all and GET user/{pbxUserId} overlap, and ASP.NET Core routing ranks a
                // literal segment above a parameter. A request for user/all therefore reaches
                // GetAllUsers rather than this action with pbxUserId "all".
                _logger.LogInformation(
                    "[{Method}] Getting user {PbxUserId}",
                    nameof(GetUser), pbxUserId);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                // The PBX user id always comes from the route. tenantCode is optional and
                // forwarded as null when the query omits it.
                var result = await pbxUserService.Service!.GetUser(new GetUserRequest
                {
                    PbxUserId = pbxUserId,
                    TenantCode = tenantCode,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get user", nameof(GetUser));
                return BadRequest("Failed to get user. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all users
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpGet("user/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllUsersResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllUsersResponse>), 400)]
        public async Task<IActionResult> GetAllUsers(
            [FromQuery] string? pbxTenantId = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting all users. PbxTenantId: {PbxTenantId}, Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllUsers), pbxTenantId, page, pageSize);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                // The user listing filters by PbxTenantId, while the flow, time-group and
                // announcement listings filter by tenant code. Callers need the tenant's id, not
                // its code, here.
                var result = await pbxUserService.Service!.GetAllUsers(new GetAllUsersRequest
                {
                    PbxTenantId = pbxTenantId,
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all users", nameof(GetAllUsers));
                return BadRequest("Failed to get all users. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update user
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpPatch("user/{pbxUserId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<UpdateUserResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateUserResponse>), 400)]
        public async Task<IActionResult> UpdateUser(
            [FromRoute] string pbxUserId,
            [FromBody] UpdateUserRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // As in UpdateTenant, the route id replaces any PbxUserId in the body before the
                // call, so the path decides which user is updated.
                request.PbxUserId = pbxUserId;

                _logger.LogInformation(
                    "[{Method}] Updating user {PbxUserId}",
                    nameof(UpdateUser), pbxUserId);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                var result = await pbxUserService.Service!.UpdateUser(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update user", nameof(UpdateUser));
                return BadRequest("Failed to update user. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete user
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpDelete("user/{pbxUserId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteUserResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteUserResponse>), 400)]
        public async Task<IActionResult> DeleteUser(
            [FromRoute] string pbxUserId,
            [FromQuery] string tenantCode,
            [FromQuery] bool deleteFlows = true,
            [FromQuery] bool deleteExtension = true,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // deleteFlows and deleteExtension default to true, so DELETE user/u1?tenantCode=T1
                // asks for the user's flows and extension to be deleted as well. Keeping them
                // takes an explicit false. tenantCode, unlike the other query parameters, is
                // declared without a default value.
                _logger.LogInformation(
                    "[{Method}] Deleting user {PbxUserId}, DeleteFlows: {DeleteFlows}, DeleteExtension: {DeleteExtension}",
                    nameof(DeleteUser), pbxUserId, deleteFlows, deleteExtension);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                var result = await pbxUserService.Service!.DeleteUser(new DeleteUserRequest
                {
                    PbxUserId = pbxUserId,
                    TenantCode = tenantCode,
                    DeleteFlows = deleteFlows,
                    DeleteExtension = deleteExtension,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete user", nameof(DeleteUser));
                return BadRequest("Failed to delete user. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update user - Set outbound caller ID
        /// </summary>
        [Obsolete("Use PbxUserController instead.")]
        [HttpPatch("user/set-outbound-callerid")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), 400)]
        [ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), 404)]
        [ProducesResponseType(typeof(GenericResponse<SetOutboundCallerIdResponse>), 500)]
        public async Task<IActionResult> SetOutboundCallerId(
            [FromBody] SetOutboundCallerIdRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // PATCH user/set-outbound-callerid also fits the template user/{pbxUserId} of
                // UpdateUser. The literal segment ranks higher, so the request lands here. The
                // user and the new number both come from the body.
                _logger.LogInformation(
                    "[{Method}] Setting outbound caller ID for user {UserId} to {NewPhoneNumber}",
                    nameof(SetOutboundCallerId), request.UserId, request.NewPhoneNumber);

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var pbxUserService = await ResolvePbxUserServiceAsync(cancellationToken);
                if (pbxUserService.Failure != null)
                    return pbxUserService.Failure;

                var result = await pbxUserService.Service!.SetOutboundCallerId(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to set outbound caller ID", nameof(SetOutboundCallerId));
                return BadRequest("Failed to set outbound caller ID. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new flow
        /// </summary>
        [Obsolete("Use PbxFlowBuilderController POST api/v1/pbx/flow-builder/flows instead.")]
        [HttpPost("flow")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateFlowResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateFlowResponse>), 400)]
        public async Task<IActionResult> CreateFlow(
            [FromBody] CreateFlowRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Creating flow {FlowName} for tenant {TenantCode}",
                    nameof(CreateFlow), request.Name, request.TenantCode);

                // The flow actions check ITelephonyService in the bare-503 style before resolving
                // IFlowService. When IFlowService is the one missing, the answer comes through
                // FormatResponse instead. One endpoint can therefore answer an unavailable
                // dependency in either form, depending on which lookup fails.
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var flowService = await ResolveFlowServiceAsync(cancellationToken);
                if (flowService.Failure != null)
                    return flowService.Failure;

                var result = await flowService.Service!.CreateFlow(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create flow", nameof(CreateFlow));
                return BadRequest("Failed to create flow. " + ex.Message);
            }
        }

        /// <summary>
        /// Get a flow by ID
        /// </summary>
        [Obsolete("Use PbxFlowBuilderController GET api/v1/pbx/flow-builder/flows/{flowId} instead.")]
        [HttpGet("flow/{flowId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetFlowResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetFlowResponse>), 400)]
        public async Task<IActionResult> GetFlow(
            [FromRoute] string flowId,
            [FromQuery] string? tenantCode = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting flow {FlowId}",
                    nameof(GetFlow), flowId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var flowService = await ResolveFlowServiceAsync(cancellationToken);
                if (flowService.Failure != null)
                    return flowService.Failure;

                // Route and query are combined into one request. GET flow/f1?tenantCode=T1 sends
                // PbxFlowId "f1" and TenantCode "T1", and without the query TenantCode is null.
                var result = await flowService.Service!.GetFlow(new GetFlowRequest
                {
                    PbxFlowId = flowId,
                    TenantCode = tenantCode,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get flow", nameof(GetFlow));
                return BadRequest("Failed to get flow. " + ex.Message);
            }
        }

        /// <summary>
        /// Partial update flow
        /// </summary>
        [Obsolete("Use PbxFlowBuilderController PUT api/v1/pbx/flow-builder/flows/{flowId} instead.")]
        [HttpPatch("flow/{flowId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<UpdateFlowResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateFlowResponse>), 400)]
        public async Task<IActionResult> UpdateFlow(
            [FromRoute] string flowId,
            [FromBody] UpdateFlowRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // The route flowId overwrites PbxFlowId in the body before logging and before the
                // call, matching the other PATCH actions that carry an id in the path.
                request.PbxFlowId = flowId;

                _logger.LogInformation(
                    "[{Method}] Updating flow {FlowId}",
                    nameof(UpdateFlow), flowId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var flowService = await ResolveFlowServiceAsync(cancellationToken);
                if (flowService.Failure != null)
                    return flowService.Failure;

                var result = await flowService.Service!.UpdateFlow(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update flow", nameof(UpdateFlow));
                return BadRequest("Failed to update flow. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete flow
        /// </summary>
        [Obsolete("Use PbxFlowBuilderController DELETE api/v1/pbx/flow-builder/flows/{flowId} instead.")]
        [HttpDelete("flow/{flowId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteFlowResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteFlowResponse>), 400)]
        public async Task<IActionResult> DeleteFlow(
            [FromRoute] string flowId,
            [FromQuery] string? tenantCode = null,
            [FromQuery] string? pbxUserId = null,
            [FromQuery] string? flowType = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Deleting flow {FlowId}",
                    nameof(DeleteFlow), flowId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var flowService = await ResolveFlowServiceAsync(cancellationToken);
                if (flowService.Failure != null)
                    return flowService.Failure;

                // The three query filters are optional and go through as null when omitted. Only
                // PbxFlowId is always set.
                var result = await flowService.Service!.DeleteFlow(new DeleteFlowRequest
                {
                    PbxFlowId = flowId,
                    TenantCode = tenantCode,
                    PbxUserId = pbxUserId,
                    FlowType = flowType,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete flow", nameof(DeleteFlow));
                return BadRequest("Failed to delete flow. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all flows
        /// </summary>
        [Obsolete("Use PbxFlowBuilderController GET api/v1/pbx/flow-builder/flows instead.")]
        [HttpGet("flow/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllFlowsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllFlowsResponse>), 400)]
        public async Task<IActionResult> GetAllFlows(
            [FromQuery] string? tenantCode = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting all flows. TenantCode: {TenantCode}, Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllFlows), tenantCode, page, pageSize);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var flowService = await ResolveFlowServiceAsync(cancellationToken);
                if (flowService.Failure != null)
                    return flowService.Failure;

                // Reached by GET flow/all because the literal segment outranks the parameter in
                // flow/{flowId}. Paging defaults of 1 and 50 apply when the query omits them.
                var result = await flowService.Service!.GetAllFlows(new GetAllFlowsRequest
                {
                    TenantCode = tenantCode,
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all flows", nameof(GetAllFlows));
                return BadRequest("Failed to get all flows. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all time groups
        /// </summary>
        [Obsolete("Use PbxTimeGroupController instead.")]
        [HttpGet("timegroup/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllTimeGroupsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllTimeGroupsResponse>), 400)]
        public async Task<IActionResult> GetAllTimeGroups(
            [FromQuery] string? tenantCode = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting all time groups. TenantCode: {TenantCode}, Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllTimeGroups), tenantCode, page, pageSize);

                // The template is timegroup/all, without the hyphen used by the other time-group
                // routes. GET time-group/all would instead match GetTimeGroup with timeGroupId
                // "all".
                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var timeGroupService = await ResolveTimeGroupServiceAsync(cancellationToken);
                if (timeGroupService.Failure != null)
                    return timeGroupService.Failure;

                var result = await timeGroupService.Service!.GetAllTimeGroups(new GetAllTimeGroupsRequest
                {
                    TenantCode = tenantCode,
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all time groups", nameof(GetAllTimeGroups));
                return BadRequest("Failed to get all time groups. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all announcements (Internal Service)
        /// </summary>
        [Obsolete("Use PbxAnnouncementController instead.")]
        [HttpGet("announcement/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllAnnouncementsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllAnnouncementsResponse>), 400)]
        public async Task<IActionResult> GetAllAnnouncements(
            [FromQuery] string? tenantCode = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Getting all announcements. TenantCode: {TenantCode}, Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllAnnouncements), tenantCode, page, pageSize);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                // The listing resolves the announcement service through the same pair as the
                // single-item announcement actions. Tenant code and paging go into the request
                // unchanged.
                var announcementService = await ResolveAnnouncementServiceAsync(cancellationToken);
                if (announcementService.Failure != null)
                    return announcementService.Failure;

                var result = await announcementService.Service!.GetAllAnnouncements(new GetAllAnnouncementsRequest
                {
                    TenantCode = tenantCode,
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all announcements", nameof(GetAllAnnouncements));
                return BadRequest("Failed to get all announcements. " + ex.Message);
            }
        }

        /// <summary>
        /// Get all extensions with pagination
        /// </summary>
        [Obsolete("Use PbxExtensionController GET api/v1/pbx/extensions instead.")]
        [HttpGet("extension/all")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetAllExtensionsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllExtensionsResponse>), 400)]
        public async Task<IActionResult> GetAllExtensions(
            [FromQuery] string? tenantCode = null,
            [FromQuery] int page = 1,
            [FromQuery] int pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // A query value is used only when it has non-whitespace content; otherwise the
                // tenant code from the per-request data applies. For example, ?tenantCode=%20%20
                // with request-data TenantCode "T1" resolves to "T1", while ?tenantCode=T2
                // resolves to "T2" whatever the request data holds.
                var resolvedTenantCode = !string.IsNullOrWhiteSpace(tenantCode)
                    ? tenantCode
                    : _requestData.TenantCode;

                // This is the only action here that rejects a request before any service lookup.
                // It answers with a plain-string 400 when neither source supplies a tenant code.
                if (string.IsNullOrWhiteSpace(resolvedTenantCode))
                {
                    return BadRequest("Tenant code is required.");
                }

                _logger.LogInformation(
                    "[{Method}] Getting all extensions. TenantCode: {TenantCode}, Page: {Page}, PageSize: {PageSize}",
                    nameof(GetAllExtensions), resolvedTenantCode, page, pageSize);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var extensionService = await ResolveExtensionServiceAsync(cancellationToken);
                if (extensionService.Failure != null)
                    return extensionService.Failure;

                // The resolved code goes into the request, not the raw query value, so the service
                // never receives the null or whitespace values filtered out above.
                var result = await extensionService.Service!.GetAllExtensions(new GetAllExtensionsRequest
                {
                    TenantCode = resolvedTenantCode,
                    Page = page,
                    PageSize = pageSize,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to get all extensions", nameof(GetAllExtensions));
                return BadRequest("Failed to get all extensions. " + ex.Message);
            }
        }

        /// <summary>
        /// Create a new voicemail box
        /// </summary>
        [Obsolete("Use PbxVoicemailBoxController instead.")]
        [HttpPost("voicemail-box")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<CreateVoicemailBoxResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateVoicemailBoxResponse>), 400)]
        public async Task<IActionResult> CreateVoicemailBox(
            [FromBody] CreateVoicemailBoxRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // The whole request is destructured into the log entry, as in AddTenant, before
                // the telephony and voicemail box services are looked up.
                _logger.LogInformation(
                    "[{Method}] Creating voicemail box. Request: {@Request}",
                    nameof(CreateVoicemailBox), request);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var voicemailBoxService = await ResolveVoicemailBoxServiceAsync(cancellationToken);
                if (voicemailBoxService.Failure != null)
                    return voicemailBoxService.Failure;

                var result = await voicemailBoxService.Service!.CreateVoicemailBox(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to create voicemail box", nameof(CreateVoicemailBox));
                return BadRequest("Failed to create voicemail box. " + ex.Message);
            }
        }

        /// <summary>
        /// Get a voicemail box by ID
        /// </summary>
        [Obsolete("Use PbxVoicemailBoxController instead.")]
        [HttpGet("voicemail-box/{voicemailBoxId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<GetVoicemailBoxResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetVoicemailBoxResponse>), 400)]
        public async Task<IActionResult> GetVoicemailBox(
            string voicemailBoxId,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // voicemailBoxId has no binding attribute. Its name matches the {voicemailBoxId}
                // placeholder in the route template, which is how the path value reaches it.
                _logger.LogInformation(
                    "[{Method}] Getting voicemail box {VoicemailBoxId}",
                    nameof(GetVoicemailBox), voicemailBoxId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var voicemailBoxService = await ResolveVoicemailBoxServiceAsync(cancellationToken);
                if (voicemailBoxService.Failure != null)
                    return voicemailBoxService.Failure;

                var result = await voicemailBoxService.Service!.GetVoicemailBox(new GetVoicemailBoxRequest
                {
                    VoicemailBoxId = voicemailBoxId,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                // The get, update and delete voicemail box actions also put the box id in their
                // error log. The other actions log only the method name.
                _logger.LogError(ex, "[{Method}] Failed to get voicemail box {VoicemailBoxId}", nameof(GetVoicemailBox), voicemailBoxId);
                return BadRequest("Failed to get voicemail box. " + ex.Message);
            }
        }

        /// <summary>
        /// Update a voicemail box
        /// </summary>
        [Obsolete("Use PbxVoicemailBoxController instead.")]
        [HttpPut("voicemail-box/{voicemailBoxId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<UpdateVoicemailBoxResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<UpdateVoicemailBoxResponse>), 400)]
        public async Task<IActionResult> UpdateVoicemailBox(
            string voicemailBoxId,
            [FromBody] UpdateVoicemailBoxRequest request,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // Registered with PUT, while the other update actions use PATCH. Like them, it
                // copies the route id into the body, overriding any VoicemailBoxId sent there.
                request.VoicemailBoxId = voicemailBoxId;

                _logger.LogInformation(
                    "[{Method}] Updating voicemail box {VoicemailBoxId}",
                    nameof(UpdateVoicemailBox), voicemailBoxId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var voicemailBoxService = await ResolveVoicemailBoxServiceAsync(cancellationToken);
                if (voicemailBoxService.Failure != null)
                    return voicemailBoxService.Failure;

                var result = await voicemailBoxService.Service!.UpdateVoicemailBox(request, context).ConfigureAwait(false);
                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to update voicemail box {VoicemailBoxId}", nameof(UpdateVoicemailBox), voicemailBoxId);
                return BadRequest("Failed to update voicemail box. " + ex.Message);
            }
        }

        /// <summary>
        /// Delete a voicemail box
        /// </summary>
        [Obsolete("Use PbxVoicemailBoxController instead.")]
        [HttpDelete("voicemail-box/{voicemailBoxId}")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(GenericResponse<DeleteVoicemailBoxResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteVoicemailBoxResponse>), 400)]
        public async Task<IActionResult> DeleteVoicemailBox(
            string voicemailBoxId,
            CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.LogInformation(
                    "[{Method}] Deleting voicemail box {VoicemailBoxId}",
                    nameof(DeleteVoicemailBox), voicemailBoxId);

                var telephonyService = await _telephonyDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
                if (telephonyService == null)
                    return StatusCode(StatusCodes.Status503ServiceUnavailable, "Telephony service is unavailable");

                var context = ConfigureCallContext(_requestData, cancellationToken);
                var voicemailBoxService = await ResolveVoicemailBoxServiceAsync(cancellationToken);
                if (voicemailBoxService.Failure != null)
                    return voicemailBoxService.Failure;

                var result = await voicemailBoxService.Service!.DeleteVoicemailBox(new DeleteVoicemailBoxRequest
                {
                    VoicemailBoxId = voicemailBoxId,
                }, context).ConfigureAwait(false);

                if (result.IsError == true)
                {
                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "[{Method}] Failed to delete voicemail box {VoicemailBoxId}", nameof(DeleteVoicemailBox), voicemailBoxId);
                return BadRequest("Failed to delete voicemail box. " + ex.Message);
            }
        }

        /// <summary>
        /// Generic availability check behind the typed wrappers below. T is limited to reference
        /// types so a missing service can be represented as null. The returned tuple holds either
        /// the service with Failure null, or default(T) with a ready-made response for the caller
        /// to return.
        /// </summary>
        private async Task<(T? Service, IActionResult? Failure)> ResolveDiscoverableServiceAsync<T>(
            IDiscoverableService<T> discovery,
            string serviceName,
            CancellationToken cancellationToken) where T : class
        {
            // Discovery is queried once per call, with no caching in this method. An action that
            // resolved the same service twice would query discovery twice.
            var service = await discovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // serviceName identifies the missing interface in the response. The method label
            // passed to FormatResponse is this helper's own name, not the endpoint that asked.
            if (service == null)
                return (default(T), FormatResponse(
                    new ServiceNotAvaliableResponse(serviceName),
                    nameof(ResolveDiscoverableServiceAsync)));
            return (service, null);
        }

        /// <summary>
        /// Each wrapper binds one discovery field to its interface name, so callers pass only the
        /// token. Adding another service follows the same pattern: a field, a constructor
        /// parameter, and a wrapper of this shape.
        /// </summary>
        private Task<(IAnnouncementService? Service, IActionResult? Failure)> ResolveAnnouncementServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_announcementDiscovery, nameof(IAnnouncementService), cancellationToken);

        private Task<(ITimeGroupService? Service, IActionResult? Failure)> ResolveTimeGroupServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_timeGroupDiscovery, nameof(ITimeGroupService), cancellationToken);

        private Task<(IVoicemailBoxService? Service, IActionResult? Failure)> ResolveVoicemailBoxServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_voicemailBoxDiscovery, nameof(IVoicemailBoxService), cancellationToken);

        private Task<(IExtensionService? Service, IActionResult? Failure)> ResolveExtensionServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_extensionDiscovery, nameof(IExtensionService), cancellationToken);

        private Task<(IFlowService? Service, IActionResult? Failure)> ResolveFlowServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_flowDiscovery, nameof(IFlowService), cancellationToken);

        private Task<(IPbxUserService? Service, IActionResult? Failure)> ResolvePbxUserServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_pbxUserDiscovery, nameof(IPbxUserService), cancellationToken);

        private Task<(IPhoneNumberService? Service, IActionResult? Failure)> ResolvePhoneNumberServiceAsync(CancellationToken cancellationToken)
            => ResolveDiscoverableServiceAsync(_phoneNumberDiscovery, nameof(IPhoneNumberService), cancellationToken);
    }
}
