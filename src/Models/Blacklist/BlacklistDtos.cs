/*
 * Defines the request and response messages for creating, listing, fetching and deleting caller
 * blacklist entries of a PBX tenant, as serializable data contracts with no behaviour. Each
 * request names the tenant by the required PbxTenantId, with TenantCode optional, and single-entry
 * requests add the required PbxBlacklistEntryId. The create call returns the stored entry fields,
 * and the list call returns a page of CallerBlacklistDto items. The Order value on each DataMember
 * fixes that member's place in the serialized form, so renumbering or reusing one breaks exchange
 * with peers built on the old numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Blacklist
{
    // ===== CREATE CALLER BLACKLIST ENTRY =====
    [DataContract]
    public class CreateCallerBlacklistRequest
    {
        /// <summary>
        /// Required rejects null and, by default, the empty string, so leaving the string.Empty
        /// default in place fails validation wherever DataAnnotations validation is run.
        /// </summary>
        [Required]
        [DataMember(Order = 1)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }

        [Required]
        [DataMember(Order = 3)]
        public string CallerNumber { get; set; } = string.Empty;

        /// <summary>
        /// A free string with no allowed set enforced here; "exact" is only the initial value.
        /// </summary>
        [DataMember(Order = 4)]
        public string MatchType { get; set; } = "exact";

        [DataMember(Order = 5)]
        public string? Reason { get; set; }

        /// <summary>
        /// Starts true when the request is built through its constructor, so a new entry is enabled
        /// unless the sender sets false.
        /// </summary>
        [DataMember(Order = 6)]
        public bool Enabled { get; set; } = true;
    }

    [DataContract]
    public class CreateCallerBlacklistResponse
    {
        [DataMember(Order = 1)]
        public string PbxBlacklistEntryId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string CallerNumber { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string MatchType { get; set; } = "exact";

        [DataMember(Order = 5)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Left unset, a DateTime member holds DateTime.MinValue rather than null.
        /// </summary>
        [DataMember(Order = 6)]
        public DateTime CreatedAt { get; set; }

        [DataMember(Order = 7)]
        public bool Success { get; set; }
    }

    // ===== GET ALL CALLER BLACKLIST ENTRIES =====
    [DataContract]
    public class GetAllCallerBlacklistsRequest
    {
        [Required]
        [DataMember(Order = 1)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Page and PageSize start at 1 and 50; no range attribute bounds them, so zero or negative
        /// values are not rejected by these attributes.
        /// </summary>
        [DataMember(Order = 3)]
        public int Page { get; set; } = 1;

        [DataMember(Order = 4)]
        public int PageSize { get; set; } = 50;
    }

    [DataContract]
    public class GetAllCallerBlacklistsResponse
    {
        /// <summary>
        /// Starts as an empty list, so code reading it after construction need not check for null.
        /// </summary>
        [DataMember(Order = 1)]
        public List<CallerBlacklistDto> Entries { get; set; } = new();

        /// <summary>
        /// Total is carried apart from Entries, so it need not equal Entries.Count.
        /// </summary>
        [DataMember(Order = 2)]
        public int Total { get; set; }

        [DataMember(Order = 3)]
        public int Page { get; set; }

        [DataMember(Order = 4)]
        public int PageSize { get; set; }
    }

    [DataContract]
    public class CallerBlacklistDto
    {
        [DataMember(Order = 1)]
        public string PbxBlacklistEntryId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string CallerNumber { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string MatchType { get; set; } = "exact";

        [DataMember(Order = 5)]
        public string? Reason { get; set; }

        /// <summary>
        /// No initializer, so Enabled is false on a freshly constructed DTO, unlike the create
        /// request, which starts true.
        /// </summary>
        [DataMember(Order = 6)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Timestamps here are strings, unlike the DateTime CreatedAt in
        /// CreateCallerBlacklistResponse, and this type fixes no format for them.
        /// </summary>
        [DataMember(Order = 7)]
        public string? CreatedAt { get; set; }

        [DataMember(Order = 8)]
        public string? UpdatedAt { get; set; }
    }

    // ===== GET BY ID =====
    [DataContract]
    public class GetCallerBlacklistRequest
    {
        /// <summary>
        /// Both the entry id and the tenant id are required, so a lookup names the tenant alongside
        /// the entry.
        /// </summary>
        [Required]
        [DataMember(Order = 1)]
        public string PbxBlacklistEntryId { get; set; } = string.Empty;

        [Required]
        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
    }

    // ===== DELETE =====
    [DataContract]
    public class DeleteCallerBlacklistRequest
    {
        [Required]
        [DataMember(Order = 1)]
        public string PbxBlacklistEntryId { get; set; } = string.Empty;

        [Required]
        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
    }

    [DataContract]
    public class DeleteCallerBlacklistResponse
    {
        [DataMember(Order = 1)]
        public string PbxBlacklistEntryId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        /// <summary>
        /// DeletedAt holds DateTime.MinValue when it is not set.
        /// </summary>
        [DataMember(Order = 3)]
        public DateTime DeletedAt { get; set; }

        [DataMember(Order = 4)]
        public bool Success { get; set; }
    }
}
