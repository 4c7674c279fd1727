/*
 * Data contract that carries the SIP id and tenant code of a user to delete.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models
{
    [DataContract]
    public class DeleteSipUserRequest
    {
        /// <summary>
        /// Order sets the member sequence when serialized.
        /// </summary>
        [DataMember(Order = 1)]
        public string SipId { get; set; }
        [DataMember(Order = 2)]
        public string TenantCode { get; set; }
    }
}
