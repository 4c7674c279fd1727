/*
 * Defines a read-only code-first gRPC contract for call detail records, with no create, update or
 * delete. Records can be listed, fetched by one of three keys, or summarised, and every result
 * comes back inside a GenericResponse.
 */
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Cdr;
using System.ServiceModel;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the CDR microservice for retrieving call detail records.
    /// </summary>
    [ServiceContract]
    public interface ICdrService
    {
        [OperationContract]
        public Task<GenericResponse<GetAllCdrResponse>> GetAllCdr(GetAllCdrRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetCdrResponse>> GetCdr(GetCdrRequest request, CallContext context = default);

        /// <summary>
        /// Returns the same response type as GetCdr, so a caller can handle a lookup by call UID
        /// exactly like a normal get.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<GetCdrResponse>> GetCdrByCallUid(GetCdrByCallUidRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetCdrByLinkIdResponse>> GetCdrByLinkId(GetCdrByLinkIdRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetCdrSummaryResponse>> GetCdrSummary(GetCdrSummaryRequest request, CallContext context = default);
    }
}
