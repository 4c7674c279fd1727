using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Supervisor;

/// <summary>
/// Mirrors CreateSupervisorConfigRequest; a null setting is left as it is.
/// </summary>
[DataContract]
public class UpdateSupervisorConfigRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    public bool? SupervisorEnabled { get; set; }

    [DataMember(Order = 4)]
    public bool? ListenEnabled { get; set; }

    [DataMember(Order = 5)]
    public bool? WhisperEnabled { get; set; }

    [DataMember(Order = 6)]
    public bool? BargeEnabled { get; set; }

    [DataMember(Order = 7)]
    public bool? SupervisorJoinTone { get; set; }

    [DataMember(Order = 8)]
    public bool? AnnounceSupervisorToAgent { get; set; }

    [DataMember(Order = 9)]
    public bool? IncludeSupervisorInRecording { get; set; }
}

/// <summary>
/// The configuration as it stands after the create.
/// </summary>
[DataContract]
public class CreateSupervisorConfigResponse
{
    [DataMember(Order = 1)]
    public SupervisorConfigDto Config { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}

/// <summary>
/// The configuration as it stands after the update.
/// </summary>
[DataContract]
public class UpdateSupervisorConfigResponse
{
    [DataMember(Order = 1)]
    public SupervisorConfigDto Config { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}

/// <summary>
/// Reads a tenant's supervisor configuration.
/// </summary>
[DataContract]
public class GetSupervisorConfigRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// The stored configuration, or the defaults when none is stored.
/// </summary>
[DataContract]
public class GetSupervisorConfigResponse
{
    [DataMember(Order = 1)]
    public SupervisorConfigDto Config { get; set; } = new();
}

/// <summary>
/// Resets a tenant's supervisor configuration to the defaults.
/// </summary>
[DataContract]
public class DeleteSupervisorConfigRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }
}

/// <summary>
/// Outcome of a delete.
/// </summary>
[DataContract]
public class DeleteSupervisorConfigResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

    [DataMember(Order = 2)]
    public string? Message { get; set; }
}

/// <summary>
/// Adds an extension to the supervisor list; a null permission defaults to true.
/// </summary>
[DataContract]
public class CreateSupervisorExtensionRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    public string PbxExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Extension { get; set; }

    [DataMember(Order = 5)]
    public string? ExtensionName { get; set; }

    [DataMember(Order = 6)]
    public bool? CanListen { get; set; }

    [DataMember(Order = 7)]
    public bool? CanWhisper { get; set; }

    [DataMember(Order = 8)]
    public bool? CanBarge { get; set; }

    /// <summary>
    /// Null leaves the list as it is. Protobuf does not carry an empty list distinctly from an absent
    /// one, so an empty list also leaves it as it is.
    /// </summary>
    [DataMember(Order = 9)]
    public List<string>? AllowedExtensions { get; set; }

    [DataMember(Order = 10)]
    public List<string>? AllowedRingGroups { get; set; }

    [DataMember(Order = 11)]
    public bool? Enabled { get; set; }
}

/// <summary>
/// Changes the fields of a supervisor extension that are sent.
/// </summary>
[DataContract]
public class UpdateSupervisorExtensionRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxSupervisorExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 4)]
    public string PbxExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? Extension { get; set; }

    [DataMember(Order = 6)]
    public string? ExtensionName { get; set; }

    [DataMember(Order = 7)]
    public bool? CanListen { get; set; }

    [DataMember(Order = 8)]
    public bool? CanWhisper { get; set; }

    [DataMember(Order = 9)]
    public bool? CanBarge { get; set; }

    /// <summary>
    /// Null leaves the list as it is. Protobuf does not carry an empty list distinctly from an absent
    /// one, so an empty list also leaves it as it is.
    /// </summary>
    [DataMember(Order = 10)]
    public List<string>? AllowedExtensions { get; set; }

    [DataMember(Order = 11)]
    public List<string>? AllowedRingGroups { get; set; }

    [DataMember(Order = 12)]
    public bool? Enabled { get; set; }
}

/// <summary>
/// The supervisor extension as it stands after the create.
/// </summary>
[DataContract]
public class CreateSupervisorExtensionResponse
{
    [DataMember(Order = 1)]
    public SupervisorExtensionDto Extension { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}

/// <summary>
/// The supervisor extension as it stands after the update.
/// </summary>
[DataContract]
public class UpdateSupervisorExtensionResponse
{
    [DataMember(Order = 1)]
    public SupervisorExtensionDto Extension { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}

/// <summary>
/// One supervisor extension.
/// </summary>
[DataContract]
public class GetSupervisorExtensionResponse
{
    [DataMember(Order = 1)]
    public SupervisorExtensionDto Extension { get; set; } = new();
}

/// <summary>
/// Reads one supervisor extension.
/// </summary>
[DataContract]
public class GetSupervisorExtensionRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxSupervisorExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// Lists a tenant's supervisor extensions.
/// </summary>
[DataContract]
public class GetAllSupervisorExtensionsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// A tenant's supervisor extensions.
/// </summary>
[DataContract]
public class GetAllSupervisorExtensionsResponse
{
    [DataMember(Order = 1)]
    public List<SupervisorExtensionDto> Extensions { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}

/// <summary>
/// Removes an extension from the supervisor list.
/// </summary>
[DataContract]
public class DeleteSupervisorExtensionRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxSupervisorExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}

/// <summary>
/// Outcome of a delete.
/// </summary>
[DataContract]
public class DeleteSupervisorExtensionResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

    [DataMember(Order = 2)]
    public string? Message { get; set; }
}

/// <summary>
/// Lists supervisor action logs; each filter left null is not applied.
/// </summary>
[DataContract]
public class GetSupervisorLogsRequest
{
    [DataMember(Order = 1)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 2)]
    public string? SupervisorExtension { get; set; }

    [DataMember(Order = 3)]
    public string? AgentExtension { get; set; }

    [DataMember(Order = 4)]
    public string? CdrId { get; set; }

    [DataMember(Order = 5)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 6)]
    public int PageSize { get; set; } = 50;
}

/// <summary>
/// One page of supervisor action logs; TotalCount counts every match.
/// </summary>
[DataContract]
public class GetSupervisorLogsResponse
{
    [DataMember(Order = 1)]
    public List<SupervisorActionLogDto> Logs { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}

/// <summary>
/// Lists active calls; each filter left null is not applied.
/// </summary>
[DataContract]
public class GetActiveCallsRequest
{
    [DataMember(Order = 1)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 2)]
    public string? AgentExtension { get; set; }

    [DataMember(Order = 3)]
    public string? CallState { get; set; }

    [DataMember(Order = 4)]
    public string? Direction { get; set; }
}

/// <summary>
/// Active calls.
/// </summary>
[DataContract]
public class GetActiveCallsResponse
{
    [DataMember(Order = 1)]
    public List<ActiveCallDto> Calls { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}

/// <summary>
/// Lists a tenant's active calls for the wallboard.
/// </summary>
[DataContract]
public class GetActiveCallsWallboardRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// Reads one active call.
/// </summary>
[DataContract]
public class GetActiveCallRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string CallId { get; set; } = string.Empty;
}

/// <summary>
/// One active call.
/// </summary>
[DataContract]
public class GetActiveCallResponse
{
    [DataMember(Order = 1)]
    public ActiveCallDto Call { get; set; } = new();
}

/// <summary>
/// A supervisor joins an active call in a mode: listen, whisper or barge.
/// </summary>
[DataContract]
public class SupervisorJoinCallRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Mode { get; set; } = string.Empty;

    /// <summary>
    /// The extension the supervisor joins from.
    /// </summary>
    [DataMember(Order = 3)]
    public string SupervisorExtension { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 5)]
    public string? PbxTenantId { get; set; }
}

/// <summary>
/// Outcome of a join.
/// </summary>
[DataContract]
public class SupervisorJoinCallResponse
{
    [DataMember(Order = 1)]
    public SupervisorActionResultDto Result { get; set; } = new();
}

/// <summary>
/// The supervisor leaves an active call.
/// </summary>
[DataContract]
public class SupervisorLeaveCallRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string CallId { get; set; } = string.Empty;
}

/// <summary>
/// Outcome of a leave.
/// </summary>
[DataContract]
public class SupervisorLeaveCallResponse
{
    [DataMember(Order = 1)]
    public SupervisorActionResultDto Result { get; set; } = new();
}

/// <summary>
/// Reads the supervisor actions logged for an active call.
/// </summary>
[DataContract]
public class GetActiveCallSupervisorLogRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string CallId { get; set; } = string.Empty;
}

/// <summary>
/// The supervisor actions logged for a call, oldest first.
/// </summary>
[DataContract]
public class GetActiveCallSupervisorLogResponse
{
    [DataMember(Order = 1)]
    public List<SupervisorActionLogDto> Logs { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}

/// <summary>
/// Ends an active call for both parties.
/// </summary>
[DataContract]
public class TerminateActiveCallRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string CallId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}

/// <summary>
/// Outcome of a terminate.
/// </summary>
[DataContract]
public class TerminateActiveCallResponse
{
    [DataMember(Order = 1)]
    public TerminateCallResultDto Result { get; set; } = new();
}
