/*
 * Describes one phone number of a tenant: its DID id, the number, its description, flow id,
 * enabled state and timestamps, plus the id, type and name of whatever uses it. IsAssigned
 * defaults to false. PhoneType, PbxFlowId and the UsedBy members start null despite their
 * non-nullable types, so callers must check them. Enabled and the timestamps are nullable, so an
 * absent value stays distinct from false or a real date.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class PhoneNumberDto
{
    [DataMember(Order = 1)]
    public string PbxDidId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Description { get; set; } = null!;

    [DataMember(Order = 4)]
    public string PbxFlowId { get; set; } = null!;

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 6)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 7)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 8)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 9)]
    public string UsedById { get; set; } = null!;

    [DataMember(Order = 10)]
    public string UsedByType { get; set; } = null!;

    [DataMember(Order = 11)]
    public string UsedByName { get; set; } = null!;

    [DataMember(Order = 12)]
    public bool IsAssigned { get; set; } = false;

    [DataMember(Order = 13)]
    public string PhoneType { get; set; } = null!;
}
