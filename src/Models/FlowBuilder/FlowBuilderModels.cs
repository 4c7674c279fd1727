/*
 * Defines the flow-builder contract, in which a flow carries a list of FlowStepDto entries. Each
 * entry holds a Priority, an application name, string arguments, an optional condition expression
 * and its own Enabled flag. FlowApplicationDto describes an entry keyed by the same Application
 * string. The create and update requests carry only the flow's header fields, and
 * GetFlowBuilderRequest addresses one flow by flow ID and tenant ID.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder
{
    [DataContract]
    public class FlowStepDto
    {
        [DataMember(Order = 1)]
        public string PbxStepId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        public string PbxFlowId { get; set; } = string.Empty;
        /// <summary>
        /// This member is declared before Priority but given Order 4. DataContractSerializer writes
        /// members in ascending Order, so Priority (3) is written before Application (4): the
        /// numbers, not source position, define the layout.
        /// </summary>
        [DataMember(Order = 4)]
        public string Application { get; set; } = string.Empty;
        [DataMember(Order = 3)]
        public int Priority { get; set; }
        [DataMember(Order = 5)]
        public Dictionary<string, string>? Arguments { get; set; }
        [DataMember(Order = 6)]
        public string? ConditionExpr { get; set; }
        /// <summary>
        /// Defaults to true when built in code, so a step created without setting Enabled is on;
        /// deserialization that skips constructors would instead leave it false when absent.
        /// </summary>
        [DataMember(Order = 7)]
        public bool Enabled { get; set; } = true;
        [DataMember(Order = 8)]
        public DateTime? CreatedAt { get; set; }
        [DataMember(Order = 9)]
        public DateTime? UpdatedAt { get; set; }
    }

    [DataContract]
    public class FlowDto
    {
        [DataMember(Order = 1)]
        public string PbxFlowId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;
        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;
        [DataMember(Order = 4)]
        public string? Description { get; set; }
        [DataMember(Order = 5)]
        public bool Enabled { get; set; } = true;
        [DataMember(Order = 7)]
        public DateTime? CreatedAt { get; set; }
        [DataMember(Order = 8)]
        public DateTime? UpdatedAt { get; set; }
        /// <summary>
        /// Order 6 places Steps between Enabled (5) and CreatedAt (7) in the serialized form, even
        /// though it is declared last.
        /// </summary>
        [DataMember(Order = 6)]
        public List<FlowStepDto> Steps { get; set; } = new();
    }

    [DataContract]
    public class FlowApplicationDto
    {
        [DataMember(Order = 1)]
        public string Application { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Order 7 puts Enabled after RequiresAgi (6) and before DisplayOrder (8) in the serialized
        /// form.
        /// </summary>
        [DataMember(Order = 7)]
        public bool Enabled { get; set; } = true;
        [DataMember(Order = 3)]
        public string? HumanFriendlyName { get; set; }
        [DataMember(Order = 4)]
        public string? ArgumentSchema { get; set; }

        [DataMember(Order = 5)]
        public bool StopsFlow { get; set; }

        [DataMember(Order = 6)]
        public bool RequiresAgi { get; set; }

        [DataMember(Order = 8)]
        public int? DisplayOrder { get; set; }
    }

    [DataContract]
    public class CreateFlowBuilderRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }
        [DataMember(Order = 3)]
        [Required]
        public string Name { get; set; } = string.Empty;
        [DataMember(Order = 4)]
        public string? Description { get; set; }
        /// <summary>
        /// Nullable, so leaving Enabled unset can be told apart from passing false.
        /// </summary>
        [DataMember(Order = 5)]
        public bool? Enabled { get; set; }

        [DataMember(Order = 6)]
        public string? Context { get; set; }
    }

    [DataContract]
    public class UpdateFlowBuilderRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxFlowId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;
        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
        /// <summary>
        /// Name is required here, unlike UpdateFlowRequest in the Flow namespace, where it is
        /// nullable and optional.
        /// </summary>
        [DataMember(Order = 4)]
        [Required]
        public string Name { get; set; } = string.Empty;
        [DataMember(Order = 5)]
        public string? Description { get; set; }
        [DataMember(Order = 6)]
        public bool? Enabled { get; set; }
    }

    [DataContract]
    public class GetFlowBuilderRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxFlowId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;
    }
}
