/*
 * Checks and tidies list-endpoint query input. Validate returns the first size-limit message it
 * hits, or null when all pass. Clean turns blank text into null. Normalize flattens
 * comma-separated ids into a distinct list, which Validate then counts.
 */
namespace cyvitix.telephony.contract.Controllers;

/// <summary>
/// Shared query-shape guards for the list endpoints, so oversized or malformed
/// input is rejected before it is used.
/// </summary>
internal static class ListLookupQuery
{
    public const int MaxSearchLength = 64;
    public const int MaxShortCodeLength = 32;
    public const int MaxIds = 100;

    public static string? Validate(string? search, string? shortCode, IEnumerable<string>? ids)
    {
        if (search is not null && search.Trim().Length > MaxSearchLength)
        {
            return $"search must be at most {MaxSearchLength} characters.";
        }

        if (shortCode is not null && shortCode.Trim().Length > MaxShortCodeLength)
        {
            return $"shortCode must be at most {MaxShortCodeLength} characters.";
        }

        // A null list from Normalize fails the pattern, so absent or all-blank ids pass; the cap
        // counts distinct values after splitting.
        if (Normalize(ids)?.Count is > MaxIds)
        {
            return $"ids must contain at most {MaxIds} values.";
        }

        return null;
    }

    public static string? Clean(string? value) =>
        string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    public static List<string>? Normalize(IEnumerable<string>? ids)
    {
        if (ids is null)
        {
            return null;
        }

        // For example, ["a, b", "b,,c"] yields [a, b, c]; null entries become empty and drop out,
        // and duplicates compare case-sensitively.
        var normalized = ids
            .SelectMany(value => (value ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            .Distinct(StringComparer.Ordinal)
            .ToList();

        return normalized.Count > 0 ? normalized : null;
    }
}
