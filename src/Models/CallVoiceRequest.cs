/*
 * A data contract of eight string members describing a voice call, which serializers read in the
 * declared Order.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models
{
    [DataContract]
    public class CallVoiceRequest
    {
        /// <summary>
        /// Order sets where each member appears when serialized. Changing or reusing a number
        /// changes the layout that existing senders and readers rely on.
        /// </summary>
        [DataMember(Order = 1)]
        public string FromId { get; set; }

        [DataMember(Order = 2)]
        public string From { get; set; }

        [DataMember(Order = 3)]
        public string ToId { get; set; }

        [DataMember(Order = 4)]
        public string Caller { get; set; }

        [DataMember(Order = 5)]
        public string TenantCode { get; set; }

        [DataMember(Order = 6)]
        public string CallSid { get; set; }

        [DataMember(Order = 7)]
        public string To { get; set; }

        [DataMember(Order = 8)]
        public string CallRecordId { get; set; }
    }
}
