using Microsoft.Extensions.Configuration;
using ServiceRegister;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Services.Discovery;
using cyvitix.telephony.contract;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Discoverable MOH Class Service
/// </summary>
[SingletonService(false)]
public class DiscoverableMohClassService : DiscoverableService<IMohClassService>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DiscoverableMohClassService"/> class.
	/// </summary>
	public DiscoverableMohClassService(IServiceProvider services, IConfiguration configuration) : base(services, configuration)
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
	public override Task<IMohClassService> GetServiceAsync(CancellationToken cancellationToken = default) => base.GetServiceAsync(ServiceName, cancellationToken);
}
