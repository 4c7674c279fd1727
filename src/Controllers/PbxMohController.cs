/*
 * Exposes HTTP endpoints for MOH classes and their files, forwarding each call to an
 * IMohClassService obtained through discovery at request time. Most actions build or patch a
 * request model from route, query and body values and pass a lambda to ExecuteAsync. ExecuteAsync
 * resolves the service, runs the call with a CallContext from ConfigureCallContext, and turns the
 * GenericResponse into 200, 400 or 409. The multipart upload resolves the service itself, reads
 * the audio through MohAudioFileHelper, requires either a file or a URL, and maps each exception
 * kind to its own error response.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Helpers;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.MohClass;

namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Applies to every action below, so each endpoint requires an authorized caller.
/// </summary>
[Authorize]
public class PbxMohController : ApiController
{
    /// <summary>
    /// Looked up on each request; GetServiceAsync can yield null, which both code paths turn into a
    /// ServiceNotAvaliableResponse instead of calling the service.
    /// </summary>
    private readonly IDiscoverableService<IMohClassService> _mohClassDiscovery;
    /// <summary>
    /// Handed to ConfigureCallContext on every outgoing call to build the CallContext sent with the
    /// gRPC request.
    /// </summary>
    private readonly IRequestData _requestData;
    private readonly ILogger<PbxMohController> _logger;

    /// <summary>
    /// The logger goes to the base controller and is also kept here for this class's own warnings
    /// and errors.
    /// </summary>
    public PbxMohController(
        IDiscoverableService<IMohClassService> mohClassDiscovery,
        ILogger<PbxMohController> logger,
        IRequestData requestData) : base(logger)
    {
        _mohClassDiscovery = mohClassDiscovery;
        _logger = logger;
        _requestData = requestData;
    }

    #region MOH Class Operations

    /// <summary>
    /// Creates a new MOH class
    /// </summary>
    [HttpPost]
    [ProducesResponseType(typeof(GenericResponse<CreateMohClassResponse>), 200)]
    public async Task<IActionResult> CreateClass([FromBody] CreateMohClassRequest request, CancellationToken cancellationToken = default)
    {
        // ConfigureCallContext sits inside the lambda, so the context is only built once
        // ExecuteAsync has a service instance to run it against.
        return await ExecuteAsync(
            svc => svc.CreateMohClass(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to create MOH class",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Gets a MOH class by ID
    /// </summary>
    [HttpGet("{mohClassId}")]
    [ProducesResponseType(typeof(GenericResponse<GetMohClassResponse>), 200)]
    public async Task<IActionResult> GetClass([FromRoute] string mohClassId, [FromQuery] string? pbxTenantId, CancellationToken cancellationToken = default)
    {
        // A missing tenant query leaves PbxTenantId null, and it is forwarded that way.
        return await ExecuteAsync(
            svc => svc.GetMohClass(new GetMohClassRequest
            {
                PbxMohClassId = mohClassId,
                PbxTenantId = pbxTenantId
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get MOH class",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Gets all MOH classes for a tenant with pagination
    /// </summary>
    [HttpGet]
    [ProducesResponseType(typeof(GenericResponse<GetAllMohClassesResponse>), 200)]
    public async Task<IActionResult> GetAllClasses(
        [FromQuery] string? pbxTenantId,
        [FromQuery] int page = 1,
        [FromQuery] int pageSize = 50,
        [FromQuery] bool enabledOnly = false,
        CancellationToken cancellationToken = default)
    {
        // Page and pageSize default to 1 and 50 and are forwarded as given; no bounds are checked
        // here, so zero or negative values reach the service unchanged.
        return await ExecuteAsync(
            svc => svc.GetAllMohClasses(new GetAllMohClassesRequest
            {
                PbxTenantId = pbxTenantId,
                Page = page,
                PageSize = pageSize,
                EnabledOnly = enabledOnly
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to list MOH classes",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Updates a MOH class
    /// </summary>
    [HttpPut("{mohClassId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateMohClassResponse>), 200)]
    public async Task<IActionResult> UpdateClass([FromRoute] string mohClassId, [FromBody] UpdateMohClassRequest request, CancellationToken cancellationToken = default)
    {
        // The route id overwrites any id in the body, so the URL decides which class is updated.
        request.PbxMohClassId = mohClassId;

        return await ExecuteAsync(
            svc => svc.UpdateMohClass(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to update MOH class",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes a MOH class
    /// </summary>
    [HttpDelete("{mohClassId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteMohClassResponse>), 200)]
    public async Task<IActionResult> DeleteClass([FromRoute] string mohClassId, [FromQuery] string? pbxTenantId, [FromQuery] string? tenantCode = null, CancellationToken cancellationToken = default)
    {
        // tenantCode is optional and defaults to null when the query omits it.
        return await ExecuteAsync(
            svc => svc.DeleteMohClass(new DeleteMohClassRequest
            {
                PbxMohClassId = mohClassId,
                PbxTenantId = pbxTenantId,
                TenantCode = tenantCode
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete MOH class",
            cancellationToken).ConfigureAwait(false);
    }

    #endregion

    #region MOH File Operations

    /// <summary>
    /// Uploads a file to a MOH class
    /// </summary>
    [HttpPost("{mohClassId}/files")]
    [ProducesResponseType(typeof(GenericResponse<UploadMohFileResponse>), 200)]
    public async Task<IActionResult> UploadFile([FromRoute] string mohClassId, [FromBody] UploadMohFileRequest request, CancellationToken cancellationToken = default)
    {
        // As with UpdateClass, the route id replaces whatever class id the body carried.
        request.PbxMohClassId = mohClassId;

        return await ExecuteAsync(
            svc => svc.UploadMohFile(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to upload MOH file",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Uploads a file to a MOH class via multipart/form-data (AudioFile and/or AudioUrl).
    /// </summary>
    [HttpPost("{mohClassId}/files/upload")]
    [Consumes("multipart/form-data")]
    [ProducesResponseType(typeof(GenericResponse<UploadMohFileResponse>), 200)]
    [ProducesResponseType(typeof(GenericResponse<UploadMohFileResponse>), 400)]
    [ProducesResponseType(typeof(CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse), 503)]
    public async Task<IActionResult> UploadFileMultipart(
        [FromRoute] string mohClassId,
        [FromForm] UploadMohFileFormRequest request,
        CancellationToken cancellationToken = default)
    {
        // This action does not use ExecuteAsync, because it returns through
        // FormatResponse/FormatDataResponse instead of the 200/400/409 mapping; this lookup sits
        // before the try block, so the catches below do not handle its exceptions.
        IMohClassService? mohClassService = await _mohClassDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);

        if (mohClassService is null)
        {
            return FormatResponse(new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse(nameof(IMohClassService)));
        }

        // If binding yields no model, an empty one is used; both AudioFile and AudioUrl are then
        // absent and the check below returns the Invalid Input error.
        request ??= new UploadMohFileFormRequest();

        CallContext context = ConfigureCallContext(_requestData, cancellationToken);

        try
        {
            byte[]? audioBytes = null;

            // A zero-length upload counts as no file, so a form with an empty file and a URL
            // becomes a URL-only upload.
            if (request.AudioFile is { Length: > 0 })
            {
                // Any InvalidOperationException raised while reading or validating reaches the
                // first catch and is reported with its own message.
                audioBytes = await MohAudioFileHelper
                    .ReadAndValidateAsync(request.AudioFile, cancellationToken)
                    .ConfigureAwait(false);
            }

            // A blank or whitespace-only URL counts as missing, just like a null one.
            if (audioBytes is null && string.IsNullOrWhiteSpace(request.AudioUrl))
            {
                return FormatResponse(new GenericResponse<UploadMohFileResponse>(
                    new CYVITIX.Service.Base.Models.GrpcError
                    {
                        Title = "Invalid Input",
                        Details = "Either AudioFile or AudioUrl must be provided.",
                        ErrorCode = "INVALID_INPUT"
                    }));
            }

            // When both bytes and a URL are present, both are forwarded. FileName uses a non-blank
            // form value first, then the uploaded file's name, and stays null for a URL-only
            // upload without a name.
            UploadMohFileRequest uploadRequest = new()
            {
                PbxTenantId = request.PbxTenantId,
                PbxMohClassId = mohClassId,
                TenantCode = request.TenantCode,
                AudioFile = audioBytes,
                AudioUrl = request.AudioUrl,
                FileName = !string.IsNullOrWhiteSpace(request.FileName)
                    ? request.FileName
                    : request.AudioFile?.FileName
            };

            // Uses the context built before the try block, so it carries the same cancellation
            // token as the discovery lookup.
            GenericResponse<UploadMohFileResponse> response = await mohClassService
                .UploadMohFile(uploadRequest, context)
                .ConfigureAwait(false);

            // The service response goes back through FormatDataResponse rather than the status
            // mapping ExecuteAsync uses.
            return FormatDataResponse(response);
        }
        catch (InvalidOperationException ex)
        {
            // This path uses ErrorCode "InvalidInput", while the missing-input check above uses
            // "INVALID_INPUT".
            return FormatResponse(new GenericResponse<UploadMohFileResponse>(
                new CYVITIX.Service.Base.Models.GrpcError
                {
                    Title = "Invalid MOH audio",
                    Details = ex.Message,
                    ErrorCode = "InvalidInput"
                }));
        }
        catch (Exception ex) when (AudioUploadLimits.IsMessageTooLarge(ex))
        {
            // The exception filter catches only what AudioUploadLimits.IsMessageTooLarge accepts
            // and logs it as a warning; it has to come before the unfiltered catch, which C# would
            // otherwise reject as unreachable.
            _logger.LogWarning(ex, "MOH audio rejected for class {MohClassId}: gRPC message too large", mohClassId);
            return FormatResponse(new GenericResponse<UploadMohFileResponse>(
                AudioUploadLimits.TooLargeError("MOH")));
        }
        catch (Exception ex)
        {
            // Everything else is logged in full, but the client only receives a fixed message
            // without the exception text.
            _logger.LogError(ex, "Failed to upload MOH file for class {MohClassId}", mohClassId);
            return FormatResponse(new GenericResponse<UploadMohFileResponse>(
                new CYVITIX.Service.Base.Models.GrpcError
                {
                    Title = "FileUpload Exception",
                    Details = "The MOH audio file could not be processed.",
                    ErrorCode = "InvalidInput"
                }));
        }
    }

    /// <summary>
    /// Gets a MOH file by ID
    /// </summary>
    [HttpGet("{mohClassId}/files/{fileId}")]
    [ProducesResponseType(typeof(GenericResponse<GetMohFileResponse>), 200)]
    public async Task<IActionResult> GetFile([FromRoute] string mohClassId, [FromRoute] string fileId, [FromQuery] string? pbxTenantId, CancellationToken cancellationToken = default)
    {
        // Both ids come from the route and the tenant from the query; no body is read.
        return await ExecuteAsync(
            svc => svc.GetMohFile(new GetMohFileRequest
            {
                PbxMohClassId = mohClassId,
                PbxFileId = fileId,
                PbxTenantId = pbxTenantId
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to get MOH file",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Updates a MOH file
    /// </summary>
    [HttpPut("{mohClassId}/files/{fileId}")]
    [ProducesResponseType(typeof(GenericResponse<UpdateMohFileResponse>), 200)]
    public async Task<IActionResult> UpdateFile(
        [FromRoute] string mohClassId,
        [FromRoute] string fileId,
        [FromQuery] string? pbxTenantId,
        [FromBody] UpdateMohFileRequest request,
        CancellationToken cancellationToken = default)
    {
        // The route and query values overwrite the body, so a request without a pbxTenantId query
        // clears any tenant id sent in the body.
        request.PbxMohClassId = mohClassId;
        request.PbxFileId = fileId;
        request.PbxTenantId = pbxTenantId;

        return await ExecuteAsync(
            svc => svc.UpdateMohFile(request, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to update MOH file",
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes a MOH file
    /// </summary>
    [HttpDelete("{mohClassId}/files/{fileId}")]
    [ProducesResponseType(typeof(GenericResponse<DeleteMohFileResponse>), 200)]
    public async Task<IActionResult> DeleteFile([FromRoute] string mohClassId, [FromRoute] string fileId, [FromQuery] string? pbxTenantId, [FromQuery] string? tenantCode = null, CancellationToken cancellationToken = default)
    {
        // tenantCode is optional here, as in DeleteClass, and is forwarded as null when absent.
        return await ExecuteAsync(
            svc => svc.DeleteMohFile(new DeleteMohFileRequest
            {
                PbxMohClassId = mohClassId,
                PbxFileId = fileId,
                PbxTenantId = pbxTenantId,
                TenantCode = tenantCode
            }, ConfigureCallContext(_requestData, cancellationToken)),
            "Failed to delete MOH file",
            cancellationToken).ConfigureAwait(false);
    }

    #endregion

    /// <summary>
    /// Shared runner for the simple actions: it resolves the service, invokes the supplied call,
    /// and maps the outcome to an HTTP status.
    /// </summary>
    private async Task<IActionResult> ExecuteAsync<T>(
        Func<IMohClassService, Task<GenericResponse<T>>> action,
        string errorMessage,
        CancellationToken cancellationToken)
    {
        try
        {
            // The lookup is inside the try block, so a discovery failure also becomes a 400 with
            // the caller's errorMessage.
            IMohClassService? mohClassService = await _mohClassDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (mohClassService is null)
            {
                return FormatResponse(new CYVITIX.Service.Base.Models.Responses.ServiceNotAvaliableResponse(nameof(IMohClassService)));
            }

            GenericResponse<T> result = await action(mohClassService).ConfigureAwait(false);
            // IsError is compared with true, so a null or false flag both count as success and
            // return 200.
            if (result.IsError == true)
            {
                // Only the error code PBX_ASSET_IN_USE, matched case-insensitively, gives 409. A
                // null Error or any other code falls through to 400 with the full GenericResponse
                // as the body.
                if (string.Equals(result.Error?.ErrorCode, "PBX_ASSET_IN_USE", StringComparison.OrdinalIgnoreCase))
                {
                    return StatusCode(StatusCodes.Status409Conflict, result);
                }

                return BadRequest(result);
            }

            return Ok(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{Message}", errorMessage);
            // Failures, including a cancelled token's OperationCanceledException, return 400 with
            // a plain string such as "Failed to get MOH file. <exception message>" instead of a
            // GenericResponse.
            return BadRequest($"{errorMessage}. {ex.Message}");
        }
    }
}
