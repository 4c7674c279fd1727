/*
 * Has no members, so the token request carries no data on the wire.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Telnyx
{
    [DataContract]
    public class GetTelnyxTokenRequest
    {
    }
}
