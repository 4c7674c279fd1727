/*
 * Returns SIP credentials as a username, password and host, each nullable so an absent value stays
 * distinct from an empty string.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Data
{
    [DataContract]
    public class SipTokenResponse
    {
        [DataMember(Order = 1)]
        public string? SipUsername { get; set; }

        [DataMember(Order = 2)]
        public string? SipPassword { get; set; }

        [DataMember(Order = 3)]
        public string? SipHost { get; set; }
    }
}
