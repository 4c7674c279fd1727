/*
 * Reports a delete outcome as a single Success flag, with no echoed ids.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class DeleteCallerRouteResponse
    {
        [DataMember(Order = 1)]
        public bool Success { get; set; }
    }
}
