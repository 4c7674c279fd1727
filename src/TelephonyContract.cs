using System;
using CYVITIX.Service.Base.Models.Discovery;

namespace cyvitix.telephony.contract;

/// <summary>
/// Telephony Service Contract
/// </summary>
public class TelephonyContract : IServiceContract
{
	/// <summary>
	/// Service name
	/// </summary>
	public string ServiceName => "CYVITIX.Telephony";

	/// <summary>
	/// Service version
	/// </summary>
	public string ServiceVersion { get; } = $"{typeof(TelephonyContract).Assembly.GetName().Version}";

	/// <summary>
	/// Service security key
	/// </summary>
	public string SecurityKey { get; set; } = string.Empty;

	/// <summary>
	/// Service Url
	/// </summary>
	public string ServiceUrl { get; set; } = "https://localhost:5080";

	/// <summary>
	/// Service gateway Url
	/// </summary>
	public string GatewayUrl { get; set; } = "https://localhost:8080";
}
