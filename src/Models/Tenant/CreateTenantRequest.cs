/*
 * Requests a new tenant. Name and TenantCode are non-null strings that start empty, while every
 * other setting is nullable, so an unset value stays distinct from false or zero.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class CreateTenantRequest
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// TenantCode is not marked Required, so a request that keeps the empty default still passes
    /// DataAnnotations validation.
    /// </summary>
    [DataMember(Order = 2)]
    public string TenantCode { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? Description { get; set; }

    [DataMember(Order = 4)]
    public string? ApplicationUrl { get; set; }

    [DataMember(Order = 5)]
    public string? SmsHeader { get; set; }

    [DataMember(Order = 6)]
    public string? Domain { get; set; }

    [DataMember(Order = 7)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 8)]
    public int? MaxConcurrentCalls { get; set; }

    [DataMember(Order = 9)]
    public string? Timezone { get; set; }

    [DataMember(Order = 10)]
    public bool? UploadCallRecord { get; set; }

    [DataMember(Order = 11)]
    public bool? UploadUnAnsweredCallRecord { get; set; }

    [DataMember(Order = 12)]
    public bool? CreateActivityRecord { get; set; }

    [DataMember(Order = 13)]
    public bool? RecordAllCalls { get; set; }

    [DataMember(Order = 14)]
    public bool? TranscribeAllCalls { get; set; }

    [DataMember(Order = 15)]
    public bool? ProvideContactScheduleWithContact { get; set; }

    [DataMember(Order = 16)]
    public int? BookmarkLength { get; set; }

    /// <summary>
    /// Both voicemail values are int? with no bounds in the type, so a negative or zero value is
    /// carried as given.
    /// </summary>
    [DataMember(Order = 17)]
    public int? VoicemailDialTimeoutInSeconds { get; set; }

    [DataMember(Order = 18)]
    public int? VoicemailCallRecordingDurationInSeconds { get; set; }

    /// <summary>
    /// GroupType is a free string rather than an enum, so any text is accepted.
    /// </summary>
    [DataMember(Order = 19)]
    public string? GroupType { get; set; }
}
