/*
 * Asks for a tenant's dashboard call view; LiveLimit and RecentLimit both start at 10 and carry no
 * range check, while PbxTenantId is Required.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Dashboard;

[DataContract]
public class GetDashboardCallsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int LiveLimit { get; set; } = 10;

    [DataMember(Order = 3)]
    public int RecentLimit { get; set; } = 10;
}
