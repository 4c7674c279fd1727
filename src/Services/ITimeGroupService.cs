/*
 * Declares the remote contract to create, update, read, delete and list time groups, exposed over
 * gRPC via protobuf-net's code-first ServiceContract and OperationContract attributes. Every
 * operation takes a single request message and returns a task of GenericResponse wrapping its
 * matching response type.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.TimeGroup;

namespace CYVITIX.Telephony.Contract.Services
{
    [ServiceContract]
    public interface ITimeGroupService
    {
        [OperationContract]
        Task<GenericResponse<CreateTimeGroupResponse>> CreateTimeGroup(CreateTimeGroupRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<UpdateTimeGroupResponse>> UpdateTimeGroup(UpdateTimeGroupRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<GetTimeGroupResponse>> GetTimeGroup(GetTimeGroupRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<DeleteTimeGroupResponse>> DeleteTimeGroup(DeleteTimeGroupRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<GetAllTimeGroupsResponse>> GetAllTimeGroups(GetAllTimeGroupsRequest request, ProtoBuf.Grpc.CallContext context = default);
    }
}
