/*
 * One member entry inside an update request: a required user id plus an optional priority and
 * enabled flag. Required fails on a null, empty or whitespace id.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class RingGroupMemberInputDto
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxUserId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int? Priority { get; set; }

    [DataMember(Order = 3)]
    public bool? Enabled { get; set; }
}
