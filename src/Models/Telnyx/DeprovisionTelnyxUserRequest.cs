/*
 * Carries the nullable user ID of a deprovision request, as field 1, its only member.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class DeprovisionTelnyxUserRequest
    {
        [DataMember(Order = 1)]
        public string? UserId { get; set; }
    }
}
