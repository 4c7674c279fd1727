/*
 * Defines the code-first gRPC contract for caller-route records: create, update, get one, get all
 * and delete. Each operation pairs a dedicated request type with an optional CallContext and
 * returns a GenericResponse around its own result type, which protobuf-net.Grpc can host or proxy
 * through the contract attributes.
 */
using cyvitix.telephony.contract.Models;
using System.ServiceModel;
using cyvitix.telephony.contract.Models.CallerRoute;
using ProtoBuf.Grpc;

namespace CYVITIX.Telephony.Contract.Services
{
    /// <summary>
    /// Contract exposed by the CallerRoutes microservice for managing caller routes.
    /// </summary>
    [ServiceContract]
    public interface ICallerRouteService
    {
        [OperationContract]
        public Task<GenericResponse<CreateCallerRouteResponse>> CreateCallerRoute(CreateCallerRouteRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<UpdateCallerRouteResponse>> UpdateCallerRoute(UpdateCallerRouteRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<GetCallerRouteResponse>> GetCallerRoute(GetCallerRouteRequest request, CallContext context = default);

        /// <summary>
        /// The list call is separate from the single get above and has its own request type, so any
        /// filtering or paging it supports is defined there.
        /// </summary>
        [OperationContract]
        public Task<GenericResponse<GetAllCallerRoutesResponse>> GetAllCallerRoutes(GetAllCallerRoutesRequest request, CallContext context = default);

        [OperationContract]
        public Task<GenericResponse<DeleteCallerRouteResponse>> DeleteCallerRoute(DeleteCallerRouteRequest request, CallContext context = default);
    }
}
