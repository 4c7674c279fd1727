using Microsoft.Extensions.Configuration;
using ServiceRegister;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Services.Discovery;
using cyvitix.telephony.contract;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Discoverable PBX Dashboard Service
/// </summary>
[SingletonService(false)]
public class DiscoverablePbxDashboardService : DiscoverableService<IPbxDashboardService>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DiscoverablePbxDashboardService"/> class.
	/// </summary>
	public DiscoverablePbxDashboardService(IServiceProvider services, IConfiguration configuration) : base(services, configuration)
	{
	}

	/// <summary>
	/// Service name
	/// </summary>
	public override string ServiceName => Contract.ServiceName;

	/// <summary>
	/// Contract
	/// </summary>
	private static readonly TelephonyContract Contract = new();

	/// <summary>
	/// Connect to service with default Url
	/// </summary>
	/// <returns><see cref="Task"/></returns>
	public override Task<IPbxDashboardService> GetServiceAsync(CancellationToken cancellationToken = default) => base.GetServiceAsync(ServiceName, cancellationToken);
}
