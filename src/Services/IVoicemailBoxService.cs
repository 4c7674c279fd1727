/*
 * Declares the gRPC contract for voicemail boxes, covering create, read one, list all, update and
 * delete, through protobuf-net's code-first attributes. Each operation pairs one request type with
 * a GenericResponse wrapping its own response type. It also takes an optional CallContext that
 * defaults when the caller leaves it out.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.VoicemailBox;

namespace CYVITIX.Telephony.Contract.Services
{
    [ServiceContract]
    public interface IVoicemailBoxService
    {
        [OperationContract]
        Task<GenericResponse<CreateVoicemailBoxResponse>> CreateVoicemailBox(CreateVoicemailBoxRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<GetVoicemailBoxResponse>> GetVoicemailBox(GetVoicemailBoxRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<GetAllVoicemailBoxesResponse>> GetAllVoicemailBoxes(GetAllVoicemailBoxesRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<UpdateVoicemailBoxResponse>> UpdateVoicemailBox(UpdateVoicemailBoxRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<DeleteVoicemailBoxResponse>> DeleteVoicemailBox(DeleteVoicemailBoxRequest request, ProtoBuf.Grpc.CallContext context = default);
    }
}
