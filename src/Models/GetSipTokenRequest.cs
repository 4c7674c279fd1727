using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Request a SIP access token for softphone or telephony partner registration. Identity comes from JWT (sub / display name / email).
/// </summary>
[DataContract]
public class GetSipTokenRequest
{
}
