/*
 * Returns the created route together with a Success flag; CallerRoute starts as an empty DTO, so
 * it is not null after construction.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class CreateCallerRouteResponse
    {
        [DataMember(Order = 1)]
        public CallerRouteDto CallerRoute { get; set; } = new();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }
}
