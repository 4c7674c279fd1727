using System.Globalization;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

/// <summary>
/// Dictionary of step arguments. <c>App_Data</c> is declared as <c>Dictionary&lt;string, string&gt;</c>,
/// but clients may send typed JSON values (for example <c>"jumpToSupervisor": false</c>) or a JSON
/// array (for example <c>"agent_departments"</c>). Normalize kind types: existing
/// <c>string</c> stays exactly as written; booleans, numbers, arrays, and objects serialize to
/// their JSON forms. Full round-trip raw preservation is out of scope.
/// </summary>
public sealed class FlowDefinitionStepArgumentsJsonConverter : JsonConverter<Dictionary<string, string>?>
{
    public override Dictionary<string, string>? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }


        // ParseValue consumes the whole value, so an object of any depth leaves the reader
        // positioned after it as the serializer requires.
        using var doc = JsonDocument.ParseValue(ref reader);
        // A non-object value such as an array or string yields null rather than throwing.
        return FlowDefinitionStepArgumentsNormalization.FromJsonObject(doc.RootElement);
    }

    public override void Write(Utf8JsonWriter writer, Dictionary<string, string>? value, JsonSerializerOptions options)
    {
        // An empty dictionary is written as null, so it reads back as null, never as an empty
        // object.
        if (value is null || value.Count == 0)
        {
            writer.WriteNullValue();
            return;
        }


        writer.WriteStartObject();
        foreach (var (key, raw) in value)
        {
            writer.WritePropertyName(key);
            WriteNormalizedValue(writer, raw);
        }
        writer.WriteEndObject();
    }

    private static void WriteNormalizedValue(Utf8JsonWriter writer, string? raw)
    {
        // Null or empty text stays a JSON string (or null) and is never treated as a number or
        // boolean.
        if (string.IsNullOrEmpty(raw))
        {
            writer.WriteStringValue(raw);
            return;
        }


        // Text that looks like an array or object is emitted as raw JSON so lists such as
        // agent_departments round-trip as arrays.
        var trimmed = raw.TrimStart();
        if (trimmed.StartsWith('[') || trimmed.StartsWith('{'))
        {
            try
            {
                using var parsed = JsonDocument.Parse(raw);
                parsed.RootElement.WriteTo(writer);
                return;
            }
            catch (JsonException)
            {
            }
        }


        // Only whole numbers in int range, written in their plain form, become JSON numbers; "1.5",
        // "007", "+1", " 5" or a value past int range falls through and is written as a string.
        if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer)
            && integer.ToString(CultureInfo.InvariantCulture) == raw)
        {
            writer.WriteNumberValue(integer);
            return;
        }


        // Case is ignored, so "true", "True" and "TRUE" all become a JSON boolean; " true" stays text.
        if (bool.TryParse(raw, out var boolean) && string.Equals(boolean.ToString(), raw, StringComparison.OrdinalIgnoreCase))
        {
            writer.WriteBooleanValue(boolean);
            return;
        }


        // Anything else, including JSON-looking text that failed to parse, is kept as a plain
        // string.
        writer.WriteStringValue(raw);
    }
}

/// <summary>Argument normalization shared by the JSON converter and the SendAsync request-model binder.</summary>
public static class FlowDefinitionStepArgumentsNormalization
{
    /// <summary>
    /// Returns a case-insensitive map of normalized strings, or null for a non-object or empty
    /// object.
    /// </summary>
    public static Dictionary<string, string>? FromJsonObject(JsonElement objectElement)
    {
        if (objectElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }


        // Keys compare ignoring case, so "Timeout" and "timeout" collapse to one entry and the
        // later one wins.
        var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var property in objectElement.EnumerateObject())
        {
            dict[property.Name] = NormalizeJsonElement(property.Value);
        }


        // An object with no properties reads as null, matching the writer's null for empty.
        return dict.Count == 0 ? null : dict;
    }

    /// <summary>String verbatim; bool/number/array/object as JSON text; null/undefined empty.</summary>
    public static string NormalizeJsonElement(JsonElement element) =>
        element.ValueKind switch
        {
            JsonValueKind.String => element.GetString() ?? string.Empty,
            JsonValueKind.Number => element.GetRawText(),
            JsonValueKind.True => bool.TrueString,
            JsonValueKind.False => bool.FalseString,
            JsonValueKind.Null or JsonValueKind.Undefined => string.Empty,
            JsonValueKind.Object or JsonValueKind.Array => element.GetRawText(),
            _ => element.GetRawText(),
        };

    /// <summary>Binder path for non-JSON primitives produced by model binding.</summary>
    public static string NormalizeObjectValue(object? value) =>
        value switch
        {
            null => string.Empty,
            JsonElement element => NormalizeJsonElement(element),
            string s => s,
            bool b => b ? bool.TrueString : bool.FalseString,
            int or long or short or byte => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty,
            float or double or decimal => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty,
            _ => value.ToString() ?? string.Empty,
        };
}

/// <summary>
/// One step inside a flow definition; either PbxStepId for an existing step or ClientKey for a new
/// one.
/// </summary>
[DataContract]
public class FlowDefinitionStepDto
{
    [DataMember(Order = 1)]
    public string? PbxStepId { get; set; }

    /// <summary>
    /// Client-side key that the save response maps to the assigned PBX step ID.
    /// </summary>
    [DataMember(Order = 2)]
    public string? ClientKey { get; set; }

    [DataMember(Order = 3)]
    public int Priority { get; set; }

    [DataMember(Order = 4)]
    public string Application { get; set; } = string.Empty;

    /// <summary>
    /// JSON arguments. String-valued entries keep their exact text; booleans,
    /// numbers, arrays, and objects normalize to JSON for legacy <c>string</c> kind types.
    /// </summary>
    [DataMember(Order = 5)]
    [JsonConverter(typeof(FlowDefinitionStepArgumentsJsonConverter))]
    public Dictionary<string, string>? Arguments { get; set; }

    [DataMember(Order = 6)]
    public string? ConditionExpr { get; set; }

    [DataMember(Order = 7)]
    public bool? Enabled { get; set; }
}
