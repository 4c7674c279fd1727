using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RocketCell;

/// <summary>
/// A RocketCell agent's number preference: the trunk its calls leave through.
/// </summary>
[DataContract]
public class RocketCellOverrideDto
{
    [DataMember(Order = 1)]
    public string Msisdn { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Trunk { get; set; } = string.Empty;
}

/// <summary>
/// Creates or changes an agent's number preference; Msisdn comes from the route.
/// </summary>
[DataContract]
public class UpdateOverrideRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string Msisdn { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string Trunk { get; set; } = string.Empty;
}

/// <summary>
/// Outcome of a create, update or delete of a number preference.
/// </summary>
[DataContract]
public class UpdateOverrideResponse
{
    [DataMember(Order = 1)]
    public string Msisdn { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool Success { get; set; }

    /// <summary>
    /// Null after a delete.
    /// </summary>
    [DataMember(Order = 3)]
    public RocketCellOverrideDto? Override { get; set; }
}

[DataContract]
public class GetRocketCellOverrideRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string Msisdn { get; set; } = string.Empty;
}

/// <summary>
/// How calls to a destination are routed.
/// </summary>
[DataContract]
public class RocketCellMappingDto
{
    [DataMember(Order = 1)]
    public string Destination { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Route { get; set; } = string.Empty;
}

[DataContract]
public class GetRocketCellMappingRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string Destination { get; set; } = string.Empty;
}

/// <summary>
/// Sets the routing of a destination; Destination comes from the route.
/// </summary>
[DataContract]
public class UpdateRocketCellMappingRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string Destination { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string Route { get; set; } = string.Empty;
}
