/*
 * Returns the dashboard view: an ActiveCallCount, a LiveCalls list of ActiveCallDto, and
 * RecentActivity as CdrDto items. The count is a separate field, so it need not equal the length
 * of LiveCalls.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.Cdr;
using cyvitix.telephony.contract.Models.Supervisor;

namespace cyvitix.telephony.contract.Models.Dashboard;

[DataContract]
public class GetDashboardCallsResponse
{
    [DataMember(Order = 1)]
    public int ActiveCallCount { get; set; }

    [DataMember(Order = 2)]
    public List<ActiveCallDto> LiveCalls { get; set; } = new();

    [DataMember(Order = 3)]
    public List<CdrDto> RecentActivity { get; set; } = new();
}
