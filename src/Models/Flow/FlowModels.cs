/*
 * Declares the serializable request and response shapes for creating, reading, listing, updating
 * and deleting call flows, where a flow is a named, tenant-owned list of FlowStep entries, each an
 * application name plus a string-keyed argument map. Create and get carry full step lists, and
 * update makes every changeable member nullable. The create, update and delete responses echo
 * identifiers along with a Success flag and an optional Message. The DataMember Order values fix
 * each member's position in the serialized contract, so renumbering or reusing one breaks peers
 * built against the current numbers.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Flow
{
    [DataContract]
    public class CreateFlowRequest
    {
        /// <summary>
        /// By default, Required fails on null, empty or whitespace strings, so the string.Empty
        /// initializer leaves an unset PbxTenantId invalid under DataAnnotations validation rather
        /// than letting it pass.
        /// </summary>
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }

        [DataMember(Order = 3)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? Description { get; set; }

        /// <summary>
        /// For a list, Required only rejects null, so the empty list created here passes
        /// validation; the attribute alone does not refuse a flow with zero steps.
        /// </summary>
        [DataMember(Order = 5)]
        [System.ComponentModel.DataAnnotations.Required]
        public List<FlowStep> Steps { get; set; } = new();
    }

    [DataContract]
    public class CreateFlowResponse
    {
        [DataMember(Order = 1)]
        public string PbxFlowId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public bool Success { get; set; }

        [DataMember(Order = 5)]
        public string? Message { get; set; }
    }

    [DataContract]
    public class DeleteFlowRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxFlowId { get; set; } = string.Empty;

        /// <summary>
        /// Delete requires both the flow ID and the tenant ID, while PbxUserId and FlowType are
        /// optional extras carried alongside them.
        /// </summary>
        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }

        [DataMember(Order = 4)]
        public string? PbxUserId { get; set; }

        [DataMember(Order = 5)]
        public string? FlowType { get; set; }
    }

    [DataContract]
    public class DeleteFlowResponse
    {
        [DataMember(Order = 1)]
        public string PbxFlowId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public bool Success { get; set; }

        [DataMember(Order = 4)]
        public string? Message { get; set; }
    }

    [DataContract]
    public class FlowStep
    {
        [DataMember(Order = 1)]
        public string Application { get; set; } = string.Empty;

        /// <summary>
        /// Values are typed object, so the serializer must be able to handle each value's runtime
        /// type; FlowStepDto in the FlowBuilder namespace holds its Arguments as strings only.
        /// </summary>
        [DataMember(Order = 2)]
        public Dictionary<string, object> Arguments { get; set; } = new();
    }

    [DataContract]
    public class GetAllFlowsRequest
    {
        [DataMember(Order = 1)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Page starts at 1 and PageSize at 50 only when the object is built through its
        /// constructor; DataContractSerializer skips constructors and initializers, so with it an
        /// omitted Page arrives as 0.
        /// </summary>
        [DataMember(Order = 2)]
        public int Page { get; set; } = 1;

        [DataMember(Order = 3)]
        public int PageSize { get; set; } = 50;
    }

    [DataContract]
    public class GetAllFlowsResponse
    {
        [DataMember(Order = 1)]
        public List<FlowDto> Flows { get; set; } = new();

        [DataMember(Order = 2)]
        public int Total { get; set; }

        [DataMember(Order = 3)]
        public int Page { get; set; }

        [DataMember(Order = 4)]
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Shares its name with FlowBuilder.FlowDto, which has a different shape (PbxFlowId instead of
    /// Id, DateTime? instead of string timestamps), so code importing both namespaces must qualify
    /// the name.
    /// </summary>
    [DataContract]
    public class FlowDto
    {
        [DataMember(Order = 1)]
        public string Id { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? Description { get; set; }

        [DataMember(Order = 5)]
        public List<FlowStep> Steps { get; set; } = new();

        [DataMember(Order = 6)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Timestamps travel as strings in whatever format the producer writes; nothing here parses
        /// or constrains them.
        /// </summary>
        [DataMember(Order = 7)]
        public string? CreatedAt { get; set; }

        [DataMember(Order = 8)]
        public string? UpdatedAt { get; set; }
    }

    [DataContract]
    public class GetFlowRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxFlowId { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the update and delete requests, this request leaves the tenant ID optional.
        /// </summary>
        [DataMember(Order = 2)]
        public string? PbxTenantId { get; set; }

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
    }

    [DataContract]
    public class GetFlowResponse
    {
        /// <summary>
        /// Mirrors Flow.FlowDto member for member with the same Order numbers, except that the
        /// identifier is named PbxFlowId rather than Id.
        /// </summary>
        [DataMember(Order = 1)]
        public string PbxFlowId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? Description { get; set; }

        [DataMember(Order = 5)]
        public List<FlowStep> Steps { get; set; } = new();

        [DataMember(Order = 6)]
        public bool Enabled { get; set; }

        [DataMember(Order = 7)]
        public string? CreatedAt { get; set; }

        [DataMember(Order = 8)]
        public string? UpdatedAt { get; set; }
    }

    [DataContract]
    public class UpdateFlowRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxFlowId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Every member after the IDs is nullable, so a caller can leave any of them unset; a null
        /// Steps list stays distinguishable from an empty one, and a null Enabled from false.
        /// </summary>
        [DataMember(Order = 4)]
        public string? Name { get; set; }

        [DataMember(Order = 5)]
        public string? Description { get; set; }

        [DataMember(Order = 6)]
        public List<FlowStep>? Steps { get; set; }

        [DataMember(Order = 7)]
        public bool? Enabled { get; set; }
    }

    [DataContract]
    public class UpdateFlowResponse
    {
        [DataMember(Order = 1)]
        public string PbxFlowId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public bool Success { get; set; }

        [DataMember(Order = 4)]
        public string? Message { get; set; }
    }
}
