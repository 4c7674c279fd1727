using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Account Summary
/// </summary>
[DataContract]
public class AccountSummary
{
	/// <summary>
	/// Id
	/// </summary>
	[DataMember(Order = 1)]
	public string Id { get; set; }

	/// <summary>
	/// Name
	/// </summary>
	[DataMember(Order = 2)]
	public string Name { get; set; }

	/// <summary>
	/// Phone
	/// </summary>
	[DataMember(Order = 3)]
	public string Phone { get; set; }

	/// <summary>
	/// Remote Id
	/// </summary>
	[DataMember(Order = 4)]
	public string RemoteId { get; set; }
}
