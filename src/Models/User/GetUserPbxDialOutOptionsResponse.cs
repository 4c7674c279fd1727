using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Response containing list of PBX dial out options for a user
/// </summary>
[DataContract]
public class GetUserPbxDialOutOptionsResponse
{ 
    /// <summary>
    /// List of dial out options
    /// </summary>
    [DataMember(Order = 2)]
    public List<PbxDialOutOptionDto> Options { get; set; } = [];
    
    /// <summary>
    /// Total count of dial out options
    /// </summary>
    [DataMember(Order = 1)]
    public int Count { get; set; }
}

/// <summary>
/// DTO representing a PBX dial out option
/// </summary>
[DataContract]
public class PbxDialOutOptionDto
{
    /// <summary>
    /// Dial out option ID
    /// </summary>
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Phone number of the dial out option
    /// </summary>
    [DataMember(Order = 2)]
    public string PhoneNumber { get; set; } = string.Empty;

    /// <summary>
    /// Allocation type
    /// </summary>
    [DataMember(Order = 3)]
    public string? AllocationType { get; set; }

    /// <summary>
    /// Phone type
    /// </summary>
    [DataMember(Order = 4)]
    public string? PhoneType { get; set; }

    /// <summary>
    /// Used by type
    /// </summary>
    [DataMember(Order = 5)]
    public string? UsedByType { get; set; }

    /// <summary>
    /// Used by ID
    /// </summary>
    [DataMember(Order = 6)]
    public string? UsedById { get; set; }

    /// <summary>
    /// Display name
    /// </summary>
    [DataMember(Order = 7)]
    public string? DisplayName { get; set; }
}
