using Microsoft.Extensions.Configuration;
using ServiceRegister;
using System;
using System.Threading;
using System.Threading.Tasks;
using CYVITIX.Service.Base.Services.Discovery;
using cyvitix.telephony.contract;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Discoverable voicemail box service
/// </summary>
[SingletonService(false)]
public class DiscoverableVoicemailBoxService : DiscoverableService<IVoicemailBoxService>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DiscoverableVoicemailBoxService"/> class.
	/// </summary>
	public DiscoverableVoicemailBoxService(IServiceProvider services, IConfiguration configuration) : base(services, configuration)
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
	public override Task<IVoicemailBoxService> GetServiceAsync(CancellationToken cancellationToken = default) => base.GetServiceAsync(ServiceName, cancellationToken);
}
