/*
 * Selects the tenant and queue whose members are listed. Neither field is Required, so empty
 * values pass validation.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class ListQueueMembersRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;
}
