using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.RocketCell;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Manages RocketCell override mappings and agent dialplan configuration.
/// </summary>
[ServiceContract]
public interface IRocketCellService
{
    /// <summary>
    /// Updates the trunk override mappings for a RocketCell agent, regenerates their
    /// Asterisk dialplan, and reloads the Asterisk dialplan (DIALPLAN_RELOAD).
    /// Configuration is pushed to the master zone.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateOverrideResponse>> UpdateOverride(UpdateOverrideRequest request, CallContext context = default);

    /// <summary>
    /// Creates the trunk override mappings for a RocketCell agent, regenerates their
    /// Asterisk dialplan, and reloads the Asterisk dialplan (DIALPLAN_RELOAD).
    /// Configuration is pushed to the master zone.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateOverrideResponse>> CreateOverride(UpdateOverrideRequest request, CallContext context = default);

    /// <summary>
    /// Deletes the trunk override mappings for a RocketCell agent, regenerates their
    /// Asterisk dialplan, and reloads the Asterisk dialplan (DIALPLAN_RELOAD).
    /// Configuration is pushed to the master zone.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateOverrideResponse>> DeleteOverride(GetRocketCellOverrideRequest request, CallContext context = default);

    /// <summary>
    /// Retrieves the trunk override mappings for a RocketCell agent.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<RocketCellOverrideDto>> GetOverride(GetRocketCellOverrideRequest request, CallContext context = default);

    /// <summary>
    /// Retrieves the full RocketCell mapping record for an agent.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<RocketCellMappingDto>> GetMapping(GetRocketCellMappingRequest request, CallContext context = default);

    /// <summary>
    /// Updates the routing fields of a RocketCell mapping record.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<RocketCellMappingDto>> UpdateMapping(UpdateRocketCellMappingRequest request, CallContext context = default);
}
