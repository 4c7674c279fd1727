using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Supervisor;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Manages per-extension supervisor notification configuration.
/// </summary>
[ServiceContract]
public interface ISupervisorService
{
    // ── SupervisorConfig ──────────────────────────────────────────────────

    /// <summary>
    /// Creates or updates the global supervisor alert configuration (threshold,
    /// cooldown, enabled flag). The PIN used for the 3-strike block is intentionally
    /// NOT exposed here — it is system-managed server-side.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<CreateSupervisorConfigResponse>> CreateSupervisorConfig(
        CreateSupervisorConfigRequest request,
        CallContext context = default);

    /// <summary>
    /// Updates the global supervisor alert configuration. The PIN field on the
    /// request is ignored to keep the lockout PIN system-managed.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<UpdateSupervisorConfigResponse>> UpdateSupervisorConfig(
        UpdateSupervisorConfigRequest request,
        CallContext context = default);

    /// <summary>
    /// Returns the current supervisor alert configuration (99 fallback row).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetSupervisorConfigResponse>> GetSupervisorConfig(
        GetSupervisorConfigRequest request,
        CallContext context = default);

    /// <summary>
    /// Resets the supervisor alert configuration to system defaults:
    /// enabled, 5/day threshold, 5-minute cooldown, and the default PIN.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<DeleteSupervisorConfigResponse>> DeleteSupervisorConfig(
        DeleteSupervisorConfigRequest request,
        CallContext context = default);

    // ── SupervisorExtension ────────────────────────────────────────────────

    /// <summary>Adds an extension to the supervisor notification list.</summary>
    [OperationContract]
    Task<GenericResponse<CreateSupervisorExtensionResponse>> CreateSupervisorExtension(
        CreateSupervisorExtensionRequest request,
        CallContext context = default);

    /// <summary>Updates an existing supervisor extension entry.</summary>
    [OperationContract]
    Task<GenericResponse<UpdateSupervisorExtensionResponse>> UpdateSupervisorExtension(
        UpdateSupervisorExtensionRequest request,
        CallContext context = default);

    /// <summary>Returns a single supervisor extension entry by ID.</summary>
    [OperationContract]
    Task<GenericResponse<GetSupervisorExtensionResponse>> GetSupervisorExtension(
        GetSupervisorExtensionRequest request,
        CallContext context = default);

    /// <summary>Returns all supervisor extensions configured for the tenant.</summary>
    [OperationContract]
    Task<GenericResponse<GetAllSupervisorExtensionsResponse>> GetAllSupervisorExtensions(
        GetAllSupervisorExtensionsRequest request,
        CallContext context = default);

    /// <summary>Removes an extension from the supervisor notification list.</summary>
    [OperationContract]
    Task<GenericResponse<DeleteSupervisorExtensionResponse>> DeleteSupervisorExtension(
        DeleteSupervisorExtensionRequest request,
        CallContext context = default);

    /// <summary>Returns supervisor invocation logs for a supervisor extension.</summary>
    [OperationContract]
    Task<GenericResponse<GetSupervisorLogsResponse>> GetSupervisorLogs(
        GetSupervisorLogsRequest request,
        CallContext context = default);

    // ── Active Channels ───────────────────────────────────────────────────

    /// <summary>
    /// Returns all currently active calls per channel for a supervisor's assigned team(s).
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetActiveCallsResponse>> GetActiveCalls(
        GetActiveCallsRequest request,
        CallContext context = default);

    // ── Real-Time: Active Calls ───────────────────────────────────────────

    /// <summary>
    /// Returns currently active queue calls monitored by any supervisor for the same team.
    /// Pass <c>UniqueId</c> to return details for a specific call only.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetActiveCallResponse>> GetActiveCall(
        GetActiveCallRequest request,
        CallContext context = default);


    /// <summary>
    /// Returns currently active queue calls from the tenant extension snapshot.
    /// Wallboard mode uses QueueLogs team filtering only.
    /// Pass <c>UniqueId</c> to return details for a specific call only.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetActiveCallsResponse>> GetActiveCallsWallboard(
        GetActiveCallsWallboardRequest request,
        CallContext context = default);



    // ── Supervisor Actions ────────────────────────────────────────────────

    /// <summary>
    /// Supervisor joins a monitored active call.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<SupervisorJoinCallResponse>> SupervisorJoinCall(
        SupervisorJoinCallRequest request,
        CallContext context = default);

    /// <summary>
    /// Supervisor leaves a monitored active call.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<SupervisorLeaveCallResponse>> SupervisorLeaveCall(
        SupervisorLeaveCallRequest request,
        CallContext context = default);

    /// <summary>
    /// Returns active supervisor monitoring log lines for a monitored active call.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetActiveCallSupervisorLogResponse>> GetActiveCallSupervisorLog(
        GetActiveCallSupervisorLogRequest request,
        CallContext context = default);

    /// <summary>
    /// Terminates a monitored active call for both agents.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<TerminateActiveCallResponse>> TerminateActiveCall(
        TerminateActiveCallRequest request,
        CallContext context = default);
}
