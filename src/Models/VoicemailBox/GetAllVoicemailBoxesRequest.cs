using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoicemailBox;

/// <summary>
/// Request to get all voicemail boxes
/// </summary>
[DataContract]
public class GetAllVoicemailBoxesRequest
{
    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Page number (1-based)
    /// </summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    /// <summary>
    /// Page size
    /// </summary>
    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    /// <summary>
    /// Optional filter; null leaves the listing unfiltered by text.
    /// </summary>
    [DataMember(Order = 4)]
    public string? Search { get; set; }

    /// <summary>
    /// Optional filter on the tenant short code; null applies no short-code filter.
    /// </summary>
    [DataMember(Order = 5)]
    public string? ShortCode { get; set; }

    /// <summary>
    /// Optional id filter. A null list sends no filter, which differs from an empty list, so keep
    /// the two cases apart.
    /// </summary>
    [DataMember(Order = 6)]
    public List<string>? Ids { get; set; }
}

/// <summary>
/// Response containing list of voicemail boxes
/// </summary>
[DataContract]
public class GetAllVoicemailBoxesResponse
{
    /// <summary>
    /// List of voicemail boxes
    /// </summary>
    [DataMember(Order = 1)]
    public List<GetVoicemailBoxResponse> VoicemailBoxes { get; set; } = [];

    /// <summary>
    /// Total count of voicemail boxes
    /// </summary>
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    /// <summary>
    /// Current page number
    /// </summary>
    [DataMember(Order = 3)]
    public int Page { get; set; }

    /// <summary>
    /// Page size used
    /// </summary>
    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}
