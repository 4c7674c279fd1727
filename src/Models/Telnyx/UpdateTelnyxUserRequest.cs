/*
 * Carries optional changes to a user; all five members are nullable strings.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class UpdateTelnyxUserRequest
    {
        [DataMember(Order = 1)]
        public string? UserId { get; set; }

        [DataMember(Order = 2)]
        public string? AssignedDid { get; set; }

        [DataMember(Order = 3)]
        public string? Name { get; set; }

        [DataMember(Order = 4)]
        public string? Tag { get; set; }

        /// <summary>
        /// ExpiresAt is a string here, unlike the DateTime in TelnyxTokenResponse, so the type does
        /// not fix its format.
        /// </summary>
        [DataMember(Order = 5)]
        public string? ExpiresAt { get; set; }
    }
}
