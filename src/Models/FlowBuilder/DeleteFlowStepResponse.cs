using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response for delete flow step operation
/// </summary>
[DataContract]
public class DeleteFlowStepResponse
{
    /// <summary>Deleted step PBX ID</summary>
    [DataMember(Order = 1)]
    public string PbxStepId { get; set; } = string.Empty;

    /// <summary>Indicates if deletion was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
