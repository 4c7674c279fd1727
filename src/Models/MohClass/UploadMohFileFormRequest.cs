/*
 * Holds a form upload through ASP.NET Core's IFormFile together with tenant and file details. It
 * has no DataContract attributes, so it is not part of the serialized contract that the other
 * types share.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;

namespace cyvitix.telephony.contract.Models.MohClass;

public class UploadMohFileFormRequest
{
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    public string TenantCode { get; set; } = null!;
    public string AudioUrl { get; set; } = null!;
    public string FileName { get; set; } = null!;

    public IFormFile AudioFile { get; set; } = null!;
}
