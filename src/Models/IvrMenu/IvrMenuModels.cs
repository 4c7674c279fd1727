/*
 * Declares the serializable contract for IVR menus and their options: requests to update, get,
 * list and delete menus, requests to list, create, update and delete the options of a menu, and
 * the matching responses. An option maps a Digit to a FlowId inside one menu, so every option
 * request carries the menu ID and tenant ID, and update and delete also carry the option ID.
 * Responses wrap IvrMenuDto or IvrOptionDto or echo the deleted ID, and those for operations that
 * change data add a Success flag.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.IvrMenu
{
    [DataContract]
    public class UpdateIvrMenuRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// From Name on, every member is nullable, so an unset value stays distinguishable from a
        /// set one; for example, a null Enabled differs from false and a null TimeoutSeconds from
        /// 0.
        /// </summary>
        [DataMember(Order = 4)]
        public string? Name { get; set; }

        [DataMember(Order = 5)]
        public string? GreetingAnnouncementId { get; set; }

        [DataMember(Order = 6)]
        public string? GreetingFile { get; set; }

        [DataMember(Order = 7)]
        public int? TimeoutSeconds { get; set; }

        [DataMember(Order = 8)]
        public int? MaxRetries { get; set; }

        [DataMember(Order = 9)]
        public string? InvalidAnnouncementId { get; set; }

        [DataMember(Order = 10)]
        public string? TimeoutFlowId { get; set; }

        [DataMember(Order = 11)]
        public string? TimeGroupId { get; set; }

        [DataMember(Order = 12)]
        public string? AfterHoursFlowId { get; set; }

        [DataMember(Order = 13)]
        public bool? Enabled { get; set; }

        /// <summary>
        /// The five DirectDial members (Orders 14 to 18) are independent fields; nothing in the
        /// contract ties DirectDialMode, the ambiguity window, the prefix or the announcement to
        /// DirectDialEnabled being true.
        /// </summary>
        [DataMember(Order = 14)]
        public bool? DirectDialEnabled { get; set; }

        [DataMember(Order = 15)]
        public string? DirectDialMode { get; set; }

        [DataMember(Order = 16)]
        public int? DirectDialAmbiguityWindow { get; set; }

        [DataMember(Order = 17)]
        public string? DirectDialPrefix { get; set; }

        [DataMember(Order = 18)]
        public string? DirectDialInvalidAnnouncementId { get; set; }
    }

    [DataContract]
    public class GetIvrMenuRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;
    }

    [DataContract]
    public class GetAllIvrMenusRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        /// <summary>
        /// PageSize starts at 20 here versus 50 in GetAllFlowsRequest, and both defaults rely on
        /// initializers that constructor-skipping deserializers do not run.
        /// </summary>
        [DataMember(Order = 2)]
        public int Page { get; set; } = 1;

        [DataMember(Order = 3)]
        public int PageSize { get; set; } = 20;

        /// <summary>
        /// Enabled, Search and Ids are nullable filters, so each can be left unset, and an empty
        /// Ids list stays distinct from a null one.
        /// </summary>
        [DataMember(Order = 4)]
        public bool? Enabled { get; set; }

        [DataMember(Order = 5)]
        public string? Search { get; set; }

        [DataMember(Order = 6)]
        public List<string>? Ids { get; set; }
    }

    [DataContract]
    public class DeleteIvrMenuRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
    }

    [DataContract]
    public class ListIvrOptionsRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;
    }

    [DataContract]
    public class CreateIvrOptionRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Digit is a string, not a char or number, so multi-character values are representable;
        /// Required rejects it when empty.
        /// </summary>
        [DataMember(Order = 4)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Digit { get; set; } = string.Empty;

        [DataMember(Order = 5)]
        public string? Description { get; set; }

        /// <summary>
        /// FlowId is required on create but nullable on update, so an option cannot be created
        /// without a FlowId.
        /// </summary>
        [DataMember(Order = 6)]
        [System.ComponentModel.DataAnnotations.Required]
        public string FlowId { get; set; } = string.Empty;

        [DataMember(Order = 7)]
        public bool? Enabled { get; set; }
    }

    [DataContract]
    public class UpdateIvrOptionRequest
    {
        /// <summary>
        /// An option is addressed by its own ID, its menu's ID and the tenant ID, and all three are
        /// required.
        /// </summary>
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrOptionId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? TenantCode { get; set; }

        [DataMember(Order = 5)]
        public string? Digit { get; set; }

        [DataMember(Order = 6)]
        public string? Description { get; set; }

        [DataMember(Order = 7)]
        public string? FlowId { get; set; }

        [DataMember(Order = 8)]
        public bool? Enabled { get; set; }
    }

    [DataContract]
    public class DeleteIvrOptionRequest
    {
        [DataMember(Order = 1)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxIvrOptionId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? TenantCode { get; set; }
    }

    [DataContract]
    public class CreateIvrMenuResponse
    {
        /// <summary>
        /// Initialized to a new IvrMenuDto, so Menu is not null on a freshly built instance, even
        /// when Success is false.
        /// </summary>
        [DataMember(Order = 1)]
        public IvrMenuDto Menu { get; set; } = new IvrMenuDto();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }

    [DataContract]
    public class UpdateIvrMenuResponse
    {
        [DataMember(Order = 1)]
        public IvrMenuDto Menu { get; set; } = new IvrMenuDto();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }

    [DataContract]
    public class GetIvrMenuResponse
    {
        /// <summary>
        /// Get returns only the menu, with no Success flag; ListIvrOptionsResponse likewise carries
        /// only its list.
        /// </summary>
        [DataMember(Order = 1)]
        public IvrMenuDto Menu { get; set; } = new IvrMenuDto();
    }

    [DataContract]
    public class GetAllIvrMenusResponse
    {
        [DataMember(Order = 1)]
        public List<IvrMenuDto> Menus { get; set; } = new List<IvrMenuDto>();

        /// <summary>
        /// This count is named TotalCount here, whereas the flow listing's response names its count
        /// Total.
        /// </summary>
        [DataMember(Order = 2)]
        public int TotalCount { get; set; }

        [DataMember(Order = 3)]
        public int Page { get; set; }

        [DataMember(Order = 4)]
        public int PageSize { get; set; }
    }

    [DataContract]
    public class DeleteIvrMenuResponse
    {
        /// <summary>
        /// Delete responses return only the removed ID and Success, with no DTO.
        /// </summary>
        [DataMember(Order = 1)]
        public string PbxIvrMenuId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }

    [DataContract]
    public class ListIvrOptionsResponse
    {
        [DataMember(Order = 1)]
        public List<IvrOptionDto> Options { get; set; } = new List<IvrOptionDto>();
    }

    [DataContract]
    public class CreateIvrOptionResponse
    {
        [DataMember(Order = 1)]
        public IvrOptionDto Option { get; set; } = new IvrOptionDto();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }

    [DataContract]
    public class UpdateIvrOptionResponse
    {
        [DataMember(Order = 1)]
        public IvrOptionDto Option { get; set; } = new IvrOptionDto();

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }

    [DataContract]
    public class DeleteIvrOptionResponse
    {
        [DataMember(Order = 1)]
        public string PbxIvrOptionId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public bool Success { get; set; }
    }
}
