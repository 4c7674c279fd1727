/*
 * Looks up SIP credentials by OrgId and UserEmail; both default to string.Empty and neither is
 * marked Required.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Data
{
    [DataContract]
    public class GetSipTokenByOrgRequest
    {
        [DataMember(Order = 1)]
        public string OrgId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string UserEmail { get; set; } = string.Empty;
    }
}
