/*
 * Describes a stored IVR menu as returned to callers, along with its digit options. Unlike the
 * create request, TimeoutSeconds, MaxRetries, Enabled and Options are non-nullable and initialised
 * to 5, 3, true and an empty list, so a freshly constructed instance already holds usable values.
 * The direct-dial members stay nullable. DirectDialAmbiguousDigits has no counterpart in the
 * create request, and both lists start empty rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.IvrMenu;

[DataContract]
public class IvrMenuDto
{
    [DataMember(Order = 1)]
    public string PbxIvrMenuId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? GreetingAnnouncementId { get; set; }
    [DataMember(Order = 5)]
    public string? GreetingFile { get; set; }

    [DataMember(Order = 6)]
    public int TimeoutSeconds { get; set; } = 5;

    [DataMember(Order = 7)]
    public int MaxRetries { get; set; } = 3;

    [DataMember(Order = 8)]
    public string? InvalidAnnouncementId { get; set; }

    [DataMember(Order = 9)]
    public string? TimeoutFlowId { get; set; }

    [DataMember(Order = 10)]
    public string? TimeGroupId { get; set; }

    [DataMember(Order = 11)]
    public string? AfterHoursFlowId { get; set; }

    [DataMember(Order = 12)]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Initialised to an empty list so readers can iterate a newly constructed object without a
    /// null check.
    /// </summary>
    [DataMember(Order = 13)]
    public List<IvrOptionDto> Options { get; set; } = new();

    /// <summary>
    /// Nullable timestamps let an unset time stay distinct from a real date.
    /// </summary>
    [DataMember(Order = 14)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 15)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 16)]
    public bool? DirectDialEnabled { get; set; }

    [DataMember(Order = 17)]
    public string? DirectDialMode { get; set; }

    [DataMember(Order = 18)]
    public int? DirectDialAmbiguityWindow { get; set; }

    [DataMember(Order = 19)]
    public string? DirectDialPrefix { get; set; }

    [DataMember(Order = 20)]
    public string? DirectDialInvalidAnnouncementId { get; set; }

    /// <summary>
    /// Unlike the other direct-dial members, this starts as an empty list instead of null.
    /// </summary>
    [DataMember(Order = 21)]
    public List<string> DirectDialAmbiguousDigits { get; set; } = new();
}

/// <summary>
/// Carries one option of a menu together with its own id and the id of its menu; Enabled defaults
/// to true instead of being nullable.
/// </summary>
[DataContract]
public class IvrOptionDto
{
    [DataMember(Order = 1)]
    public string PbxIvrOptionId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxIvrMenuId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Digit { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string FlowId { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public bool Enabled { get; set; } = true;
}
