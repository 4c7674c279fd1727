/*
 * Defines the input for creating an IVR menu: tenant and name, greeting, timeout and retry
 * settings, flow ids for timeout and after-hours, direct-dial settings, and a list of digit
 * options. Most members are nullable, so a caller can send only the values it sets. PbxTenantId
 * and Name, and Digit and FlowId on each option, carry Required, which rejects null, empty or
 * whitespace-only strings when the object is validated. DataMember Order numbers fix each member's
 * place in the serialized contract, so renumbering or reusing one changes the contract that both
 * ends must share.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.IvrMenu;

[DataContract]
public class CreateIvrMenuRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? GreetingAnnouncementId { get; set; }
    [DataMember(Order = 5)]
    public string? GreetingFile { get; set; }

    /// <summary>
    /// Nullable here, while IvrMenuDto gives TimeoutSeconds and MaxRetries non-null defaults.
    /// </summary>
    [DataMember(Order = 6)]
    public int? TimeoutSeconds { get; set; }

    [DataMember(Order = 7)]
    public int? MaxRetries { get; set; }

    [DataMember(Order = 8)]
    public string? InvalidAnnouncementId { get; set; }

    [DataMember(Order = 9)]
    public string? TimeoutFlowId { get; set; }

    [DataMember(Order = 10)]
    public string? TimeGroupId { get; set; }

    [DataMember(Order = 11)]
    public string? AfterHoursFlowId { get; set; }

    [DataMember(Order = 12)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// Null and an empty list can both reach the receiver, so code reading this must handle both.
    /// </summary>
    [DataMember(Order = 13)]
    public List<CreateIvrOptionFields>? Options { get; set; }

    [DataMember(Order = 14)]
    public bool? DirectDialEnabled { get; set; }

    [DataMember(Order = 15)]
    public string? DirectDialMode { get; set; }

    [DataMember(Order = 16)]
    public int? DirectDialAmbiguityWindow { get; set; }

    [DataMember(Order = 17)]
    public string? DirectDialPrefix { get; set; }

    [DataMember(Order = 18)]
    public string? DirectDialInvalidAnnouncementId { get; set; }
}

/// <summary>
/// Describes one digit option inside a create request; unlike IvrOptionDto it carries no ids of its
/// own, and Enabled is nullable.
/// </summary>
[DataContract]
public class CreateIvrOptionFields
{
    [DataMember(Order = 1)]
    [Required]
    public string Digit { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Description { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public string FlowId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }
}
