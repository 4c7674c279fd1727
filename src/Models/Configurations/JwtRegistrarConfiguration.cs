/*
 * Holds a base URL, API key, domain, token lifetime in hours and timeout in seconds as settable
 * properties.
 */
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.Configurations;

public class JwtRegistrarConfiguration
{
    public string BaseUrl { get; set; }

    public string ApiKey { get; set; }

    public string Domain { get; set; }


    /// <summary>
    /// Defaults to 24 * 30 = 720 hours, thirty days.
    /// </summary>
    public int TokenExpiryHours { get; set; } = 24 * 30;

    public int TimeoutSeconds { get; set; } = 30;
}
