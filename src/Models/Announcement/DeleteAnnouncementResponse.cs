/*
 * Reports a deletion with the announcement and tenant ids, when it was deleted and whether it
 * succeeded; DeletedAt is DateTime.MinValue if never set.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class DeleteAnnouncementResponse
{
    [DataMember(Order = 1)]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public DateTime DeletedAt { get; set; }

    [DataMember(Order = 4)]
    public bool Success { get; set; }
}
