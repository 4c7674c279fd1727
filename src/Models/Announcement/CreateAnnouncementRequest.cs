/*
 * Serializable create-announcement contract that mirrors the form request, except the audio
 * arrives as raw bytes instead of an uploaded file. The DataMember orders fix each field's place
 * in the serialized form.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class CreateAnnouncementRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public string AnnouncementType { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    [Required]
    public string AnnouncementName { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? Text { get; set; }
    
    [DataMember(Order = 6)]
    public string? VoicePreset { get; set; }
    
    /// <summary>
    /// The whole file is carried inline, and nothing in this type limits its size.
    /// </summary>
    [DataMember(Order = 7)]
    public byte[]? AudioFile { get; set; }
    
    [DataMember(Order = 8)]
    public string? AudioUrl { get; set; }
}
