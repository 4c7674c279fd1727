// Stand-in telephony back end: the mobile VoIP connection of the signed-in caller
// (IVoipRocketPbxService.GetConnection).
using System.Security.Cryptography;
using CYVITIX.Telephony.Contract.Services;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.VoipRocketPbx;
using ProtoBuf.Grpc;

namespace TelephonyBackend;

public sealed class VoipRocketPbxService(PbxStore store, IConfiguration configuration) : IVoipRocketPbxService
{
    private const int PairingCodeLifetimeSeconds = 300;

    /// <summary>A pairing code for the caller the call context names, and its account.</summary>
    public Task<GenericResponse<VoipRocketPbxConnectionResponse>> GetConnection(GetVoipRocketPbxConnectionRequest request, CallContext context = default)
    {
        var userId = string.IsNullOrEmpty(request.UserId) ? Reply.Caller(context, "x-user-id") : request.UserId;
        if (string.IsNullOrEmpty(userId))
            return Reply.Fail<VoipRocketPbxConnectionResponse>("INVALID_CALLER", "A signed-in user is required.");
        var tenantCode = Reply.Caller(context, "x-tenant-code");
        return Reply.Ok(new VoipRocketPbxConnectionResponse
        {
            PairingCode = RandomNumberGenerator.GetInt32(1_000_000).ToString("D6"), ExpiresInSeconds = PairingCodeLifetimeSeconds,
            MiddlewareBaseUrl = configuration["VoipMiddlewareUrl"] ?? string.Empty,
            AccountAor = tenantCode == null ? null : $"sip:{userId}@{TelephonyService.SipDomain(store, tenantCode)}",
        });
    }

    public Task<GenericResponse<VoipRocketPbxUserResponse>> ProvisionUser(ProvisionVoipRocketPbxUserRequest request, CallContext context = default) =>
        Reply.Unimplemented<VoipRocketPbxUserResponse>();

    public Task<GenericResponse<VoipRocketPbxUserResponse>> DeprovisionUser(DeprovisionVoipRocketPbxUserRequest request, CallContext context = default) =>
        Reply.Unimplemented<VoipRocketPbxUserResponse>();

    public Task<GenericResponse<VoipPairingCodeResponse>> CreatePairingCode(CreateVoipPairingCodeRequest request, CallContext context = default) =>
        Reply.Unimplemented<VoipPairingCodeResponse>();

    public Task<GenericResponse<RevokeVoipDeviceResponse>> RevokeDevice(RevokeVoipDeviceRequest request, CallContext context = default) =>
        Reply.Unimplemented<RevokeVoipDeviceResponse>();
}
