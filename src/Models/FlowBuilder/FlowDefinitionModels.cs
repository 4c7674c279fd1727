/*
 * Declares the request and response for applying a call divert. The request names a calling entity
 * and a divert target within a tenant, each as a FlowDefinitionUamRefType plus an ID. The response
 * reports success along with an OpenFlowId and one step's ID, application and string arguments.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;

namespace cyvitix.telephony.contract.Models.FlowBuilder
{
    [DataContract]
    public class ApplyCallDivertRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;
        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }
        [DataMember(Order = 3)]
        [Required]
        public FlowDefinitionUamRefType CallingEntityType { get; set; }
        [DataMember(Order = 4)]
        [Required]
        public string CallingEntityId { get; set; } = string.Empty;
        [DataMember(Order = 5)]
        [Required]
        public FlowDefinitionUamRefType DivertToType { get; set; }
        [DataMember(Order = 6)]
        [Required]
        public string DivertToId { get; set; } = string.Empty;
        /// <summary>
        /// Apart from TenantCode, this is the only member without a Required attribute.
        /// </summary>
        [DataMember(Order = 7)]
        public string? OneTimePassword { get; set; }
    }

    [DataContract]
    public class ApplyCallDivertResponse
    {
        [DataMember(Order = 1)]
        public bool Success { get; set; }
        [DataMember(Order = 2)]
        public string OpenFlowId { get; set; } = string.Empty;
        [DataMember(Order = 3)]
        public string StepId { get; set; } = string.Empty;
        [DataMember(Order = 4)]
        public string Application { get; set; } = string.Empty;
        /// <summary>
        /// Same string-to-string shape as FlowStepDto.Arguments, and may be null.
        /// </summary>
        [DataMember(Order = 5)]
        public Dictionary<string, string>? Arguments { get; set; }
    }
}
