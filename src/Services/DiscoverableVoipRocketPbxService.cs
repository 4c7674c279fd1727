using Microsoft.Extensions.Configuration;
using ServiceRegister;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Services.Discovery;
using cyvitix.telephony.contract;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Discoverable VoipRocket-PBX service
/// </summary>
[SingletonService(false)]
public class DiscoverableVoipRocketPbxService : DiscoverableService<IVoipRocketPbxService>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DiscoverableVoipRocketPbxService"/> class.
	/// </summary>
	public DiscoverableVoipRocketPbxService(IServiceProvider services, IConfiguration configuration) : base(services, configuration)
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
	public override Task<IVoipRocketPbxService> GetServiceAsync(CancellationToken cancellationToken = default) => base.GetServiceAsync(ServiceName, cancellationToken);
}
