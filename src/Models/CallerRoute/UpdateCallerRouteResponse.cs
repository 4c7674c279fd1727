/*
 * Returns the route after the update with a Success flag; CallerRoute starts as an empty DTO, not
 * null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class UpdateCallerRouteResponse
    {
        [DataMember(Order = 1)]
        public CallerRouteDto CallerRoute { get; set; } = new();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }
}
