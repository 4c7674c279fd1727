/*
 * Form-bound input for creating an announcement, with optional text, voice preset, uploaded audio
 * file or audio URL; only the tenant id, type and name are marked required.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;

namespace cyvitix.telephony.contract.Models.Announcement;

public class CreateAnnouncementFormRequest
{
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
    
    public string? TenantCode { get; set; }

    [Required]
    public string AnnouncementType { get; set; } = string.Empty;

    [Required]
    public string AnnouncementName { get; set; } = string.Empty;

    public string? Text { get; set; }
    
    public string? VoicePreset { get; set; }
    
    public IFormFile? AudioFile { get; set; }
    public string? AudioUrl { get; set; }
}
