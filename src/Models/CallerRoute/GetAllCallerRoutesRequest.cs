/*
 * Requests one page of a tenant's caller routes; Page starts at 1 and PageSize at 20, and Enabled
 * is nullable so it can be left unset.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class GetAllCallerRoutesRequest
    {
        [DataMember(Order = 1)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public int Page { get; set; } = 1;

        [DataMember(Order = 3)]
        public int PageSize { get; set; } = 20;

        [DataMember(Order = 4)]
        public bool? Enabled { get; set; }
    }
}
