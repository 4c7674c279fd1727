/*
 * One page of announcements plus paging figures, with AnnouncementDto describing each item.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class GetAllAnnouncementsResponse
{
    [DataMember(Order = 1)]
    public List<AnnouncementDto> Announcements { get; set; } = new();

    /// <summary>
    /// Total, Page and PageSize are plain values filled in by whoever builds the response; nothing
    /// here ties them to the list's length.
    /// </summary>
    [DataMember(Order = 2)]
    public int Total { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}

/// <summary>
/// Flattened announcement row; unlike the single-get response, it carries a Description, names the
/// text and voice TtsText and TtsVoice, and keeps its timestamps as strings.
/// </summary>
[DataContract]
public class AnnouncementDto
{
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string Type { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public string? AudioUrl { get; set; }

    [DataMember(Order = 7)]
    public string? TtsText { get; set; }

    [DataMember(Order = 8)]
    public string? TtsVoice { get; set; }

    [DataMember(Order = 9)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Because the timestamps are strings, their format is set by the producer rather than by
    /// DateTime serialization.
    /// </summary>
    [DataMember(Order = 10)]
    public string CreatedAt { get; set; } = string.Empty;

    [DataMember(Order = 11)]
    public string UpdatedAt { get; set; } = string.Empty;
}
