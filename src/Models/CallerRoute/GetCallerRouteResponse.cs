/*
 * Wraps a single caller route, starting as an empty CallerRouteDto rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class GetCallerRouteResponse
    {
        [DataMember(Order = 1)]
        public CallerRouteDto CallerRoute { get; set; } = new();
    }
}
