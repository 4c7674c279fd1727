using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Presence;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Exposes live SIP subscription state (presence) for tenant extensions.
/// </summary>
[ServiceContract]
public interface IPresenceService
{
    /// <summary>
    /// Returns a snapshot of all SIP subscription states for the tenant.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetTenantPresenceResponse>> GetTenantPresence(
        GetTenantPresenceRequest request,
        CallContext context = default);

    /// <summary>
    /// Returns all extensions in the tenant that are currently idle and not on any active call.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetAvailableExtensionsResponse>> GetAvailableExtensions(
        GetAvailableExtensionsRequest request,
        CallContext context = default);

    /// <summary>
    /// Returns the live presence/call state for a single internal extension.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetExtensionPresenceResponse>> GetExtensionPresence(GetExtensionPresenceRequest request, CallContext context = default);
}
