/*
 * Carries a nullable user ID and assigned DID; the type itself checks neither value.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class ProvisionTelnyxUserRequest
    {
        [DataMember(Order = 1)]
        public string? UserId { get; set; }

        [DataMember(Order = 2)]
        public string? AssignedDid { get; set; }
    }
}
