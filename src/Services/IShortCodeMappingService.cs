using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.ShortCode;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Manages Asterisk dialplan short-code entries (e.g. *97 → voicemail).
/// Changes are applied immediately via a dialplan reload.
/// </summary>
[ServiceContract]
public interface IShortCodeMappingService
{
    /// <summary>
    /// Returns all short-code mappings configured for the tenant.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAllShortCodeMappingsResponse>> GetAllShortCodeMappings(
        GetAllShortCodeMappingsRequest request,
        CallContext context = default);

    /// <summary>
    /// Creates a new short-code to application mapping and applies the change live.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<CreateShortCodeMappingResponse>> CreateShortCodeMapping(
        CreateShortCodeMappingRequest request,
        CallContext context = default);

    /// <summary>
    /// Deletes a short-code mapping and applies the change live.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteShortCodeMappingResponse>> DeleteShortCodeMapping(
        DeleteShortCodeMappingRequest request,
        CallContext context = default);
}
