using System.ServiceModel;
using ProtoBuf.Grpc;
using cyvitix.telephony.contract.Models;
using cyvitix.telephony.contract.Models.Dashboard;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Tenant-scoped dashboard analytics served from the local
/// <c>cdr_call_records</c> mirror.
/// </summary>
[ServiceContract]
public interface IPbxDashboardService
{
    /// <summary>
    /// Returns today/yesterday call stats, a 7-day spark line, and the
    /// per-day totals/answered split for the last <c>DaysBack</c> days.
    /// </summary>
    [OperationContract]
    Task<GenericResponse<GetDashboardCallsResponse>> GetDashboardCalls(
        GetDashboardCallsRequest request, CallContext context = default);
}
