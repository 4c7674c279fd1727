/*
 * Defines the code-first gRPC contract for call routing flows: create, get, update, delete and
 * list. Each method takes its own request type and an optional CallContext and returns a
 * GenericResponse around an operation-specific result.
 */
using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.Flow;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the Flows microservice for managing call routing flows.
    /// </summary>
    [ServiceContract]
    public interface IFlowService
    {
        [OperationContract]
        public Task<GenericResponse<CreateFlowResponse>> CreateFlow(CreateFlowRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetFlowResponse>> GetFlow(GetFlowRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateFlowResponse>> UpdateFlow(UpdateFlowRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteFlowResponse>> DeleteFlow(DeleteFlowRequest request, CallContext context = default);

        /// <summary>
        /// The list call uses its own response type, apart from the single-flow get.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<GetAllFlowsResponse>> GetAllFlows(GetAllFlowsRequest request, CallContext context = default);
    }
}
