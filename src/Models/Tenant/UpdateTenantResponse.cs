/*
 * Echoes the updated tenant's ID with a success flag, which is false until set, and an optional
 * message.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class UpdateTenantResponse
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool Success { get; set; }

    [DataMember(Order = 3)]
    public string? Message { get; set; }
}
