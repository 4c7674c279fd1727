/*
 * Returns a token with its expiry given two ways, as a DateTime and as a seconds count that the
 * type does not keep in step, plus a caller ID name.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class TelnyxTokenResponse
    {
        [DataMember(Order = 1)]
        public string Token { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public DateTime ExpiresAt { get; set; }

        [DataMember(Order = 3)]
        public int ExpiresInSeconds { get; set; }

        [DataMember(Order = 4)]
        public string SipCallerIdName { get; set; } = string.Empty;
    }
}
