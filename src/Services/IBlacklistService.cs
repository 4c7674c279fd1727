/*
 * Defines the code-first gRPC contract for two separate blacklists, caller and high-risk, each
 * with create, update, get, get-all and delete operations. Every method takes its own request type
 * and an optional CallContext and returns a GenericResponse around an operation-specific result.
 * The attributes let protobuf-net.Grpc host or proxy the interface, and omitting the context uses
 * its default value.
 */
using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.Blacklist;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the Blacklist microservice for managing caller and high-risk blacklists.
    /// </summary>
    [ServiceContract]
    public interface IBlacklistService
    {
        /// <summary>
        /// The five caller-blacklist operations start here and mirror the high-risk set below one
        /// for one, so a change to one group usually needs a matching change to the other.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<CreateCallerBlacklistResponse>> CreateCallerBlacklist(CreateCallerBlacklistRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateCallerBlacklistResponse>> UpdateCallerBlacklist(UpdateCallerBlacklistRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetCallerBlacklistResponse>> GetCallerBlacklist(GetCallerBlacklistRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetAllCallerBlacklistsResponse>> GetAllCallerBlacklists(GetAllCallerBlacklistsRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteCallerBlacklistResponse>> DeleteCallerBlacklist(DeleteCallerBlacklistRequest request, CallContext context = default);

        /// <summary>
        /// The high-risk group uses its own request and response types, distinct from the caller
        /// group's, so the two lists are addressed through separate calls.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<CreateHighRiskBlacklistResponse>> CreateHighRiskBlacklist(CreateHighRiskBlacklistRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateHighRiskBlacklistResponse>> UpdateHighRiskBlacklist(UpdateHighRiskBlacklistRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetHighRiskBlacklistResponse>> GetHighRiskBlacklist(GetHighRiskBlacklistRequest request, CallContext context = default);

        /// <summary>
        /// Listing returns the whole high-risk set through one response type, while the get call
        /// above fetches a single entry.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<GetAllHighRiskBlacklistsResponse>> GetAllHighRiskBlacklists(GetAllHighRiskBlacklistsRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteHighRiskBlacklistResponse>> DeleteHighRiskBlacklist(DeleteHighRiskBlacklistRequest request, CallContext context = default);
    }
}
