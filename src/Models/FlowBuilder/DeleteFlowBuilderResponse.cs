using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response for delete flow builder operation
/// </summary>
[DataContract]
public class DeleteFlowBuilderResponse
{
    /// <summary>Deleted flow PBX ID</summary>
    [DataMember(Order = 1)]
    public string PbxFlowId { get; set; } = string.Empty;

    /// <summary>Indicates if deletion was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
