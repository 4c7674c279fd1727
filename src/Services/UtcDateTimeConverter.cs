using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Serialises DateTime as ISO-8601 with a required offset (round-trip "O")
/// and forces the Kind to UTC when the value is Unspecified. System.Text.Json's
/// default WriteAsStringValue on an Unspecified-kind DateTime produces a
/// timestamp with no offset, which the browser interprets as local time and
/// causes "5 hours ago" style bugs on the dashboard. We always treat the
/// value as UTC - OverflowQueue persists UtcNow and the rest of the codebase
/// reads with ToUniversalTime() immediately after retrieval.
/// </summary>
public sealed class UtcDateTimeConverter : JsonConverter<DateTime>
{
    /// <inheritdoc />
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => AsUtc(reader.GetDateTime());

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        => writer.WriteStringValue(AsUtc(value));

    /// <summary>
    /// Stamp Utc kind on an Unspecified DateTime. Leaves Local values
    /// converted to UTC, so operator-configured local times round-trip
    /// without losing precision.
    /// </summary>
    internal static DateTime AsUtc(DateTime value) => value.Kind switch
    {
        DateTimeKind.Utc => value,
        DateTimeKind.Local => value.ToUniversalTime(),
        _ => DateTime.SpecifyKind(value, DateTimeKind.Utc)
    };
}

/// <summary>
/// Nullable variant for the same Kind=Utc rule.
/// </summary>
public sealed class UtcNullableDateTimeConverter : JsonConverter<DateTime?>
{
    /// <inheritdoc />
    public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => reader.TokenType == JsonTokenType.Null
            ? null
            : UtcDateTimeConverter.AsUtc(reader.GetDateTime());

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
    {
        // A null value writes a JSON null token, matching Read, which returns null on a null
        // token, so nullable timestamps round-trip as null instead of being converted. Non-null
        // values go through the same AsUtc rule as the non-nullable converter. For example, an
        // Unspecified 2024-01-01T10:00:00 is written as 2024-01-01T10:00:00Z, not shifted from
        // local time.
        if (value is null) writer.WriteNullValue();
        else writer.WriteStringValue(UtcDateTimeConverter.AsUtc(value.Value));
    }
}
