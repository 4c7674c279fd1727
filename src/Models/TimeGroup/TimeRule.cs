/*
 * Describes one time rule: a required name, optional day, month, date and time fields, a priority,
 * and an enabled flag that starts true.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.TimeGroup;

[DataContract]
public class TimeRule
{
    [DataMember(Order = 1)]
    [Required]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Both a single DayOfWeek number and a DaysOfWeek string list exist, and the type does not say
    /// which applies when both are set.
    /// </summary>
    [DataMember(Order = 2)]
    public int? DayOfWeek { get; set; }

    [DataMember(Order = 3)]
    public List<string>? DaysOfWeek { get; set; }

    [DataMember(Order = 4)]
    public List<string>? Months { get; set; }

    [DataMember(Order = 5)]
    public List<int>? DaysOfMonth { get; set; }

    [DataMember(Order = 6)]
    public string? TimeStart { get; set; }

    [DataMember(Order = 7)]
    public string? TimeEnd { get; set; }

    [DataMember(Order = 8)]
    public List<string>? SpecificDates { get; set; }

    [DataMember(Order = 9)]
    public int Priority { get; set; }

    [DataMember(Order = 10)]
    public bool Enabled { get; set; } = true;
}
