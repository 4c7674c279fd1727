using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

/// <summary>
/// Success is nullable, so a missing value is neither true nor false. Check ErrorMessage alongside
/// it.
/// </summary>
[DataContract]
public class CreateTenantResponse
{
    [DataMember(Order = 1)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 2)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Code { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Domain { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 6)]
    public int? MaxConcurrentCalls { get; set; }

    [DataMember(Order = 7)]
    public string? Timezone { get; set; }

    [DataMember(Order = 8)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 9)]
    public string? OutboundRouteId { get; set; }

    [DataMember(Order = 10)]
    public bool? Success { get; set; }

    [DataMember(Order = 11)]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// The value type is object, which the protobuf serializer cannot map, so this response
    /// travels as its JSON text (see ContractModel).
    /// </summary>
    [DataMember(Order = 12)]
    public Dictionary<string, object>? Metadata { get; set; }
}
