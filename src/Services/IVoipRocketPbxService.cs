/*
 * Declares the gRPC contract for a PBX integration: provisioning and deprovisioning users, reading
 * a connection, issuing device pairing codes and revoking devices. Like the other service
 * contracts here, each operation wraps its result in GenericResponse and accepts an optional
 * CallContext.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.VoipRocketPbx;

namespace CYVITIX.Telephony.Contract.Services
{
    [ServiceContract]
    public interface IVoipRocketPbxService
    {
        [OperationContract]
        Task<GenericResponse<VoipRocketPbxUserResponse>> ProvisionUser(ProvisionVoipRocketPbxUserRequest request, ProtoBuf.Grpc.CallContext context = default);

        /// <summary>
        /// Returns the same user response type as ProvisionUser, so both calls report their outcome
        /// in one shape.
        /// </summary>
        [OperationContract]
        Task<GenericResponse<VoipRocketPbxUserResponse>> DeprovisionUser(DeprovisionVoipRocketPbxUserRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<VoipRocketPbxConnectionResponse>> GetConnection(GetVoipRocketPbxConnectionRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<VoipPairingCodeResponse>> CreatePairingCode(CreateVoipPairingCodeRequest request, ProtoBuf.Grpc.CallContext context = default);

        [OperationContract]
        Task<GenericResponse<RevokeVoipDeviceResponse>> RevokeDevice(RevokeVoipDeviceRequest request, ProtoBuf.Grpc.CallContext context = default);
    }
}
