/*
 * Outcome of an announcement update: the ids, a success flag, the update time and an optional
 * message.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class UpdateAnnouncementResponse
{
    [DataMember(Order = 1)]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public bool Success { get; set; }

    [DataMember(Order = 4)]
    public DateTime UpdatedAt { get; set; }

    /// <summary>
    /// The only optional field in this response, so it may be left null.
    /// </summary>
    [DataMember(Order = 5)]
    public string? Message { get; set; }
}
