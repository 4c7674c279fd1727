/*
 * Exposes HTTP endpoints that create, upload, fetch, list and delete PBX announcements by
 * forwarding each request to an IAnnouncementService found through service discovery. Create, Get,
 * GetAll and Delete pass a delegate to ExecuteAsync, which resolves the service, runs the call and
 * maps the result to 200, 400 or 409. Upload takes its own path: it reads the multipart form,
 * validates the audio bytes, builds a CreateAnnouncementRequest and shapes the reply with the base
 * controller's formatting helpers. Both paths build a call context from the per-request
 * IRequestData and the caller's cancellation token.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Helpers;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Announcement;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;

namespace cyvitix.telephony.contract.Controllers
{
    public class PbxAnnouncementController : ApiController
    {
        /// <summary>
        /// Resolved on every request rather than at construction, and the lookup can yield null
        /// when no service instance is available.
        /// </summary>
        private readonly IDiscoverableService<IAnnouncementService> _announcementDiscovery;
        private readonly IRequestData _requestData;
        private readonly ILogger<PbxAnnouncementController> _logger;

        /// <summary>
        /// The same logger is handed to the base controller and kept here for the error paths.
        /// </summary>
        public PbxAnnouncementController(
            IDiscoverableService<IAnnouncementService> announcementDiscovery,
            ILogger<PbxAnnouncementController> logger,
            IRequestData requestData) : base(logger)
        {
            _announcementDiscovery = announcementDiscovery;
            _logger = logger;
            _requestData = requestData;
        }

        [HttpPost]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 400)]
        public async Task<IActionResult> Create(
            [FromBody] CreateAnnouncementRequest request,
            CancellationToken cancellationToken = default)
        {
            // The request body is forwarded as received, and status-code mapping is left to
            // ExecuteAsync.
            return await ExecuteAsync(
                svc => svc.CreateAnnouncement(request, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to create announcement",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpPost("upload")]
        [Consumes("multipart/form-data")]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<CreateAnnouncementResponse>), 400)]
        [ProducesResponseType(typeof(ServiceNotAvaliableResponse), 503)]
        public async Task<IActionResult> Upload(
            [FromForm] CreateAnnouncementFormRequest request,
            CancellationToken cancellationToken = default)
        {
            // The service is looked up before the form file is touched, so an unavailable service
            // is reported without reading any audio.
            var announcementService = await _announcementDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);

            if (announcementService == null)
                return FormatResponse(new ServiceNotAvaliableResponse(nameof(IAnnouncementService)), nameof(Upload));

            // A null form model is swapped for an empty one so the property reads below cannot
            // throw. Every forwarded field then carries its default value, and no audio is
            // attached.
            request ??= new CreateAnnouncementFormRequest();
            var formFile = request.AudioFile;

            var context = ConfigureCallContext(_requestData, cancellationToken);

            try
            {
                byte[] audioData = null;
                // When the file is missing or zero-length it is not read. AudioFile stays null,
                // and the request is still sent with whatever Text or AudioUrl holds.
                if (formFile != null && formFile.Length > 0L)
                    audioData = await ProcessAudioFileAsync(formFile, cancellationToken).ConfigureAwait(false);

                var createRequest = new CreateAnnouncementRequest
                {
                    PbxTenantId     = request.PbxTenantId,
                    TenantCode      = request.TenantCode,
                    AnnouncementType= request.AnnouncementType,
                    AnnouncementName= request.AnnouncementName,
                    Text            = request.Text,
                    VoicePreset     = request.VoicePreset,
                    AudioUrl        = request.AudioUrl,
                    AudioFile       = audioData,
                };

                var response = await announcementService.CreateAnnouncement(createRequest, context)
                    .ConfigureAwait(false);

                return FormatDataResponse(response, nameof(Upload));
            }
            catch (InvalidOperationException invalidEx)
            {
                // Any InvalidOperationException raised while reading, validating or sending lands
                // here. Its message is returned verbatim as Details under the InvalidInput code.
                return FormatResponse(new GenericResponse<CreateAnnouncementResponse>(
                    new CYVITIX.Service.Base.Models.GrpcError
                    {
                        Title     = "Invalid announcement audio",
                        Details   = invalidEx.Message,
                        ErrorCode = "InvalidInput",
                    }), nameof(Upload));
            }
            catch (Exception e) when (AudioUploadLimits.IsMessageTooLarge(e))
            {
                // The exception filter singles out size-limit failures. It must stay above the
                // general catch, because catch clauses are tried in order.
                _logger.LogWarning(e, "Announcement audio rejected: gRPC message too large");
                return FormatResponse(new GenericResponse<CreateAnnouncementResponse>(
                    AudioUploadLimits.TooLargeError("announcement")), nameof(Upload));
            }
            catch (Exception ex)
            {
                // The full exception goes only to the log. The caller gets a fixed message that
                // reveals nothing about the cause.
                _logger.LogError(ex, "Failed to upload announcement audio");
                return FormatResponse(new GenericResponse<CreateAnnouncementResponse>(
                    new CYVITIX.Service.Base.Models.GrpcError
                    {
                        Title     = "FileUpload Exception",
                        Details   = "The announcement audio file could not be processed.",
                        ErrorCode = "InvalidInput",
                    }), nameof(Upload));
            }
        }

        [HttpGet("{announcementId}")] 
        [ProducesResponseType(typeof(GenericResponse<GetAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAnnouncementResponse>), 400)]
        public async Task<IActionResult> Get(
            [FromRoute] string announcementId,
            [FromQuery] string pbxTenantId,
            CancellationToken cancellationToken = default)
        {
            // pbxTenantId comes from the query string and may be null if omitted. It is forwarded
            // without checks.
            return await ExecuteAsync(
                svc => svc.GetAnnouncement(new GetAnnouncementRequest
                {
                    PbxAnnouncementId = announcementId,
                    PbxTenantId       = pbxTenantId,
                }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get announcement",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpGet]
        [ProducesResponseType(typeof(GenericResponse<GetAllAnnouncementsResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<GetAllAnnouncementsResponse>), 400)]
        public async Task<IActionResult> GetAll(
            [FromQuery] string pbxTenantId,
            [FromQuery] int    page     = 1,
            [FromQuery] int    pageSize = 50,
            CancellationToken cancellationToken = default)
        {
            // The page defaults to 1 and pageSize to 50. Both are forwarded without any range
            // checks at this layer.
            return await ExecuteAsync(
                svc => svc.GetAllAnnouncements(new GetAllAnnouncementsRequest
                {
                    PbxTenantId = pbxTenantId,
                    Page        = page,
                    PageSize    = pageSize,
                }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to get all announcements",
                cancellationToken).ConfigureAwait(false);
        }

        [HttpDelete("{announcementId}")]
        [ProducesResponseType(typeof(GenericResponse<DeleteAnnouncementResponse>), 200)]
        [ProducesResponseType(typeof(GenericResponse<DeleteAnnouncementResponse>), 400)]
        public async Task<IActionResult> Delete(
            [FromRoute] string announcementId,
            [FromQuery] string pbxTenantId,
            [FromQuery] string tenantCode = null,
            CancellationToken cancellationToken = default)
        {
            // tenantCode is optional and is sent as null when the query omits it.
            return await ExecuteAsync(
                svc => svc.DeleteAnnouncement(new DeleteAnnouncementRequest
                {
                    PbxAnnouncementId = announcementId,
                    PbxTenantId       = pbxTenantId,
                    TenantCode        = tenantCode,
                }, ConfigureCallContext(_requestData, cancellationToken)),
                "Failed to delete announcement",
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// This thin wrapper keeps the read-and-validate step in one place. Failures from the
        /// helper propagate to Upload's catch clauses.
        /// </summary>
        private static async Task<byte[]> ProcessAudioFileAsync(IFormFile audioFile, CancellationToken cancellationToken)
        {
            return await AnnouncementAudioFileHelper
                .ReadAndValidateAsync(audioFile, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Shared pipeline for the simple endpoints. It resolves the service, invokes the supplied
        /// call with it, and turns the GenericResponse into an HTTP result.
        /// </summary>
        private async Task<IActionResult> ExecuteAsync<T>(
            Func<IAnnouncementService, Task<GenericResponse<T>>> action,
            string errorMessage,
            CancellationToken cancellationToken)
        {
            try
            {
                // Discovery runs inside the try, so a discovery failure is also turned into a 400
                // below.
                var svc = await _announcementDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);

                // A null service is reported through ServiceNotAvaliableResponse, with
                // ExecuteAsync named as the operation.
                if (svc == null)
                    return FormatResponse(new ServiceNotAvaliableResponse(nameof(IAnnouncementService)), nameof(ExecuteAsync));

                var result = await action(svc).ConfigureAwait(false);

                // IsError is nullable, and a null value counts as success.
                if (result.IsError.GetValueOrDefault())
                {
                    // An error code matching PBX_ASSET_IN_USE in any letter case, such as
                    // "pbx_asset_in_use", yields 409 with the response body. Every other error
                    // code yields 400.
                    if (string.Equals(result.Error?.ErrorCode, "PBX_ASSET_IN_USE",
                            StringComparison.OrdinalIgnoreCase))
                        return StatusCode(StatusCodes.Status409Conflict, result);

                    return BadRequest(result);
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                // errorMessage is passed as a structured logging argument, not used as the
                // template.
                _logger.LogError(ex, "{Message}", errorMessage);
                // This body is a plain string rather than a GenericResponse. For example, a delete
                // failure yields "Failed to delete announcement. " followed by the exception
                // message.
                return BadRequest($"{errorMessage}. {ex.Message}");
            }
        }
    }
}
