using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to get all users
/// </summary>
[DataContract]
public class GetAllUsersRequest
{
    /// <summary>
    /// Tenant identifier (optional - if not provided, returns all tenants)
    /// </summary>
    [DataMember(Order = 1)]
    public string? PbxTenantId { get; set; }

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
}

/// <summary>
/// Response containing list of users
/// </summary>
[DataContract]
public class GetAllUsersResponse
{
    /// <summary>
    /// List of users
    /// </summary>
    [DataMember(Order = 1)]
    public List<GetUserResponse> Users { get; set; } = [];

    /// <summary>
    /// Total count of users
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
