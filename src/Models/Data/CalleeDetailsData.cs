/*
 * Carries one callee's details as five strings, RemoteId, CalleeId, Name, Phone and ContactType,
 * each defaulting to string.Empty rather than null; none is marked Required, so empty values pass
 * any DataAnnotations validation.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Data
{
    [DataContract]
    public class CalleeDetailsData
    {
        [DataMember(Order = 1)]
        public string RemoteId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string CalleeId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string Phone { get; set; } = string.Empty;

        [DataMember(Order = 5)]
        public string ContactType { get; set; } = string.Empty;
    }
}
