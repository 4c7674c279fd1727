/*
 * Request and response contracts for listing, creating and deleting a tenant's short code
 * mappings, each mapping carried as a ShortCodeMappingDto. The Order of each DataMember is that
 * field's protobuf number on the wire, so both ends must agree on it, and a number must not be
 * changed or reused.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.ShortCode;

/// <summary>
/// A dialplan short code (e.g. *97) and the target it reaches.
/// </summary>
[DataContract]
public class ShortCodeMappingDto
{
    [DataMember(Order = 1)]
    public string PbxMappingId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string ShortCode { get; set; } = string.Empty;

    /// <summary>
    /// Kind of target, e.g. Voicemail, Queue or RingGroup.
    /// </summary>
    [DataMember(Order = 4)]
    public string TargetType { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? TargetId { get; set; }

    /// <summary>
    /// ContractModel turns on IncludeDateTimeKind, so a UTC value stays UTC after the trip and is
    /// not read as local time.
    /// </summary>
    [DataMember(Order = 6)]
    public DateTime? CreatedAt { get; set; }
}

/// <summary>
/// Lists a tenant's mappings; each filter left null is not applied.
/// </summary>
[DataContract]
public class GetAllShortCodeMappingsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// A new request starts at 1, so ContractModel makes 1 this member's protobuf default. A
    /// caller's Page = 0 is therefore written and arrives as 0, instead of being dropped and read
    /// back as 1. PageSize works the same way with 50.
    /// </summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    [DataMember(Order = 4)]
    public string? ShortCode { get; set; }

    [DataMember(Order = 5)]
    public string? TargetType { get; set; }

    [DataMember(Order = 6)]
    public string? TargetId { get; set; }
}

[DataContract]
public class GetAllShortCodeMappingsResponse
{
    [DataMember(Order = 1)]
    public List<ShortCodeMappingDto> Mappings { get; set; } = new();

    /// <summary>
    /// All matches, not only this page.
    /// </summary>
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    /// <summary>
    /// These ints start at zero, so they get no such default, and a zero is simply left off the
    /// wire.
    /// </summary>
    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}

[DataContract]
public class CreateShortCodeMappingRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; } // Keycloak realm name

    [DataMember(Order = 3)]
    [Required]
    public string ShortCode { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    [Required]
    public string TargetType { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? TargetId { get; set; }
}

[DataContract]
public class CreateShortCodeMappingResponse
{
    /// <summary>
    /// A new response starts with an empty mapping rather than null.
    /// </summary>
    [DataMember(Order = 1)]
    public ShortCodeMappingDto Mapping { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}

[DataContract]
public class DeleteShortCodeMappingRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxMappingId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; } // Keycloak realm name
}

[DataContract]
public class DeleteShortCodeMappingResponse
{
    [DataMember(Order = 1)]
    public string PbxMappingId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
