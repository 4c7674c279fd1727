/*
 * Lookup criteria for one announcement; every field is nullable and none is marked required, so
 * this type enforces no combination.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class GetAnnouncementRequest
{
    [DataMember(Order = 1)]
    public string? PbxAnnouncementId { get; set; }

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 4)]
    public string? AnnouncementType { get; set; }
}
