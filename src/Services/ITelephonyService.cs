/*
 * Declares the code-first gRPC contract for issuing SIP registration tokens and for creating,
 * reading, listing, updating and deleting tenants. Each method takes one request message and an
 * optional CallContext, and returns a Task of GenericResponse.
 */
using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models.Data;
using cyvitix.telephony.contract.Models.Tenant;
using cyvitix.telephony.contract.Models;

namespace CYVITIX.Telephony.Contract.Services;


[ServiceContract]
public interface ITelephonyService
{
    /// <summary>
    /// Both token operations return the same GetSipTokenResponse type and differ only in their
    /// request type, so one client code path can handle either result.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetSipTokenResponse>> GetSipToken(GetSipTokenRequest sipTokenRequest, CallContext context = default);

    /// <summary>
    /// Returns a telephony SIP registration token for the given organisation's telephony extension({OrgCode}-PHONE).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetSipTokenResponse>> GetSipTokenByOrg(GetSipTokenByOrgRequest request, CallContext context = default);

    // Tenant
    [OperationContract]
    Task<GenericResponse<CreateTenantResponse>> AddTenant(CreateTenantRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<GetTenantResponse>> GetTenant(GetTenantRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<GetAllTenantsResponse>> GetAllTenants(GetAllTenantsRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<UpdateTenantResponse>> UpdateTenant(UpdateTenantRequest request, CallContext context = default);

    [OperationContract]
    Task<GenericResponse<DeleteTenantResponse>> DeleteTenant(DeleteTenantRequest request, CallContext context = default);
}
