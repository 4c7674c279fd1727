/*
 * Request and response contracts for creating, updating, getting, listing and deleting high-risk
 * number patterns. Every response except delete returns HighRiskBlacklistDto entries, and the list
 * response wraps them with a count and paging values. Defaults repeat across the types: match type
 * "prefix", direction "both", enabled true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Blacklist;

/// <summary>
/// Only NumberPattern is required, and the tenant id and code are optional, unlike the caller
/// blacklist requests. Initializers give MatchType "prefix", Direction "both" and Enabled true when
/// an instance is constructed.
/// </summary>
[DataContract]
public class CreateHighRiskBlacklistRequest
{
    [DataMember(Order = 1)] public string? PbxTenantId { get; set; }
    [DataMember(Order = 2)] public string? TenantCode { get; set; }
    [DataMember(Order = 3)] [Required] public string NumberPattern { get; set; } = string.Empty;
    [DataMember(Order = 4)] public string MatchType { get; set; } = "prefix";
    [DataMember(Order = 5)] public string Direction { get; set; } = "both";
    [DataMember(Order = 6)] public string? Description { get; set; }
    [DataMember(Order = 7)] public bool Enabled { get; set; } = true;
}

/// <summary>
/// Only the entry id is required; every other field is nullable, so a caller can send just the
/// fields it changes.
/// </summary>
[DataContract]
public class UpdateHighRiskBlacklistRequest
{
    [DataMember(Order = 1)] [Required] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public string? PbxTenantId { get; set; }
    [DataMember(Order = 3)] public string? TenantCode { get; set; }
    [DataMember(Order = 4)] public string? NumberPattern { get; set; }
    [DataMember(Order = 5)] public string? MatchType { get; set; }
    [DataMember(Order = 6)] public string? Direction { get; set; }
    [DataMember(Order = 7)] public string? Description { get; set; }
    [DataMember(Order = 8)] public bool? Enabled { get; set; }
}

/// <summary>
/// Fetches a single entry by its id alone, with no tenant fields.
/// </summary>
[DataContract]
public class GetHighRiskBlacklistRequest
{
    [DataMember(Order = 1)] [Required] public string PbxBlacklistEntryId { get; set; } = string.Empty;
}

/// <summary>
/// Listing filter: PbxTenantId, Direction and Enabled are nullable, so each can be left unset;
/// constructed instances start at page 1, 20 per page, with IncludeSystem true.
/// </summary>
[DataContract]
public class GetAllHighRiskBlacklistsRequest
{
    [DataMember(Order = 1)] public string? PbxTenantId { get; set; }
    [DataMember(Order = 2)] public int Page { get; set; } = 1;
    [DataMember(Order = 3)] public int PageSize { get; set; } = 20;
    [DataMember(Order = 4)] public string? Direction { get; set; }
    [DataMember(Order = 5)] public bool? Enabled { get; set; }
    [DataMember(Order = 6)] public bool IncludeSystem { get; set; } = true;
}

/// <summary>
/// The entry id is required; the tenant id and code are optional.
/// </summary>
[DataContract]
public class DeleteHighRiskBlacklistRequest
{
    [DataMember(Order = 1)] [Required] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public string? PbxTenantId { get; set; }
    [DataMember(Order = 3)] public string? TenantCode { get; set; }
}

/// <summary>
/// Shared entry shape for the create, update, get and list responses; PbxTenantId is nullable, and
/// CreatedAt and UpdatedAt may be absent.
/// </summary>
[DataContract]
public class HighRiskBlacklistDto
{
    [DataMember(Order = 1)] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public string? PbxTenantId { get; set; }
    [DataMember(Order = 3)] public string NumberPattern { get; set; } = string.Empty;
    [DataMember(Order = 4)] public string MatchType { get; set; } = "prefix";
    [DataMember(Order = 5)] public string Direction { get; set; } = "both";
    [DataMember(Order = 6)] public string? Description { get; set; }
    [DataMember(Order = 7)] public bool Enabled { get; set; } = true;
    [DataMember(Order = 8)] public DateTime? CreatedAt { get; set; }
    [DataMember(Order = 9)] public DateTime? UpdatedAt { get; set; }
}

/// <summary>
/// The initializer holds an empty DTO, so a freshly constructed response has a non-null Entry.
/// </summary>
[DataContract]
public class CreateHighRiskBlacklistResponse
{
    [DataMember(Order = 1)] public HighRiskBlacklistDto Entry { get; set; } = new HighRiskBlacklistDto();
    [DataMember(Order = 2)] public bool Success { get; set; }
}

[DataContract]
public class UpdateHighRiskBlacklistResponse
{
    [DataMember(Order = 1)] public HighRiskBlacklistDto Entry { get; set; } = new HighRiskBlacklistDto();
    [DataMember(Order = 2)] public bool Success { get; set; }
}

[DataContract]
public class GetHighRiskBlacklistResponse
{
    [DataMember(Order = 1)] public HighRiskBlacklistDto Entry { get; set; } = new HighRiskBlacklistDto();
}

/// <summary>
/// TotalCount, Page and PageSize are set apart from Entries; nothing here ties them to the list's
/// length.
/// </summary>
[DataContract]
public class GetAllHighRiskBlacklistsResponse
{
    [DataMember(Order = 1)] public List<HighRiskBlacklistDto> Entries { get; set; } = new List<HighRiskBlacklistDto>();
    [DataMember(Order = 2)] public int TotalCount { get; set; }
    [DataMember(Order = 3)] public int Page { get; set; }
    [DataMember(Order = 4)] public int PageSize { get; set; }
}

[DataContract]
public class DeleteHighRiskBlacklistResponse
{
    [DataMember(Order = 1)] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public bool Success { get; set; }
}
