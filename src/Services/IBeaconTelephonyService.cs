/*
 * Defines a remote service contract with two asynchronous operations: sending a signal that yields
 * a receipt, and creating a notification from a request.
 */
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Beacon.Contract.Models;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Only members marked OperationContract are exposed to callers of this service.
/// </summary>
[ServiceContract]
public interface IBeaconTelephonyService
{
    [OperationContract]
    Task<Receipt> SendSignalAsync(Signal signal, CancellationToken cancellationToken = default);
    
    [OperationContract]
    Task<CreateNotificationResponse> CreateNotificationAsync(CreateNotificationRequest notification, CancellationToken cancellationToken = default);
}
