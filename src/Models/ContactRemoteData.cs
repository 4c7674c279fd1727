using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

/// <summary>
/// Contact Remote Data
/// </summary>
[DataContract]
public class ContactRemoteData
{
	/// <summary>
	/// Remote Id
	/// </summary>
	[DataMember(Order = 1)]
	public string RemoteId { get; set; }

	/// <summary>
	/// First Name
	/// </summary>
	[DataMember(Order = 2)]
	public string FirstName { get; set; }

	/// <summary>
	/// Last Name
	/// </summary>
	[DataMember(Order = 3)]
	public string LastName { get; set; }

	/// <summary>
	/// Title
	/// </summary>
	[DataMember(Order = 4)]
	public string Title { get; set; }

	/// <summary>
	/// Email
	/// </summary>
	[DataMember(Order = 5)]
	public string Email { get; set; }

	/// <summary>
	/// Mobile Phone
	/// </summary>
	[DataMember(Order = 6)]
	public string MobilePhone { get; set; }

	/// <summary>
	/// Phone
	/// </summary>
	[DataMember(Order = 7)]
	public string Phone { get; set; }

	/// <summary>
	/// Contact Type
	/// </summary>
	[DataMember(Order = 8)]
	public string ContactType { get; set; }

	/// <summary>
	/// Account
	/// </summary>
	[DataMember(Order = 9)]
	public AccountSummary Account { get; set; }

	/// <summary>
	/// GDPR Settings
	/// </summary>
	[DataMember(Order = 10)]
	public GdprSettings GdprSettings { get; set; }

	/// <summary>
	/// Reference Id (for example CRM ContactId or AccountId)
	/// </summary>
	[DataMember(Order = 11)]
	public string ReferenceId { get; set; }

	/// <summary>
	/// Reference Type (for example CrmContact, Account)
	/// </summary>
	[DataMember(Order = 12)]
	public string ReferenceType { get; set; }
}
