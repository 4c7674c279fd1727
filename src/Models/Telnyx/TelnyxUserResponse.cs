/*
 * Reports a user's VoIP flag, DID and SIP username.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class TelnyxUserResponse
    {
        /// <summary>
        /// Declared first but given field number 4; field numbers come from Order, so IsVoipUser is
        /// field 1.
        /// </summary>
        [DataMember(Order = 4)]
        public string UserId { get; set; } = string.Empty;

        [DataMember(Order = 1)]
        public bool IsVoipUser { get; set; }

        [DataMember(Order = 2)]
        public string? AssignedDid { get; set; }

        [DataMember(Order = 3)]
        public string? SipUsername { get; set; }
    }
}
