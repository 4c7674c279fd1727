using System.Collections.Generic;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Cdr
{
    /// <summary>
    /// Page and PageSize echo the request, and TotalCount counts all matches, not just this page.
    /// </summary>
    [DataContract]
    public class GetAllCdrResponse
    {
        [DataMember(Order = 1)]
        public List<CdrDto> Records { get; set; } = new();

        [DataMember(Order = 2)]
        public int TotalCount { get; set; }

        [DataMember(Order = 3)]
        public int Page { get; set; }

        [DataMember(Order = 4)]
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Record defaults to an empty instance, so it is never null after construction.
    /// </summary>
    [DataContract]
    public class GetCdrResponse
    {
        [DataMember(Order = 1)]
        public CdrDto Record { get; set; } = new();
    }

    [DataContract]
    public class GetCdrByLinkIdResponse
    {
        [DataMember(Order = 1)]
        public List<CdrDto> Records { get; set; } = new();
    }

    /// <summary>
    /// Summary is an object-valued dictionary, which protobuf-net cannot serialize directly, so
    /// this response travels as its JSON text (see ContractModel).
    /// </summary>
    [DataContract]
    public class GetCdrSummaryResponse
    {
        [DataMember(Order = 1)]
        public Dictionary<string, object>? Summary { get; set; }
    }
}
