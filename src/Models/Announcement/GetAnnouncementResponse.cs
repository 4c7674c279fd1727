/*
 * Detail of one announcement: its ids, type, tenant code, name, text, voice preset and audio URL.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class GetAnnouncementResponse
{
    [DataMember(Order = 1)]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string AnnouncementType { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 5)]
    public string? Name { get; set; }

    [DataMember(Order = 6)]
    public string? Text { get; set; }
    
    [DataMember(Order = 7)]
    public string? VoicePreset { get; set; }
    
    [DataMember(Order = 8)]
    public string? AudioUrl { get; set; }

    /// <summary>
    /// Enabled and the timestamps are nullable, so a missing value stays null instead of becoming
    /// false or DateTime.MinValue as in the create and delete responses.
    /// </summary>
    [DataMember(Order = 9)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 10)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 11)]
    public DateTime? UpdatedAt { get; set; }
}
