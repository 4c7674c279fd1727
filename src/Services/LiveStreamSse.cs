using System.Text.Json;
using System.Text.Json.Serialization;
using cyvitix.telephony.contract.Models.Queue;

namespace CYVITIX.Telephony.Contract.Services;

/// <summary>
/// Formatter for the supervisor live-stream SSE wire protocol.
/// The dashboard parses exactly these event names. Keep this file and the
/// JS consumer in lock-step.
/// </summary>
public static class LiveStreamSse
{
    /// <summary>
    /// Retry hint emitted as part of the HTTP body before any event. ASP.NET
    /// flushes it to the client as the first bytes of the response, so no
    /// manual stream write is needed.
    /// </summary>
    public const string RetryHint = "retry: 3000\n\n";

    /// <summary>
    /// Centralised JSON options. Converting DateTime as round-trip-O lets
    /// the dashboard call `new Date(s)` which parses as UTC reliably
    /// regardless of browser locale; UTC kind is enforced via the
    /// <see cref="UtcDateTimeConverter"/> since OverflowQueue stores
    /// Unspecified and the converter would otherwise emit a timestamp with
    /// no offset (which the browser would treat as local time).
    /// </summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.Never,
        WriteIndented = false,
        Converters = { new UtcDateTimeConverter(), new UtcNullableDateTimeConverter() }
    };

    /// <summary>
    /// Serialise a <see cref="LiveStreamEvent"/> into the text that goes on
    /// the wire. Returns an empty string when the event has nothing to emit
    /// (e.g. a null item), so callers can skip the flush on edge cases.
    /// </summary>
    public static string Format(LiveStreamEvent item)
    {
        // A null event yields an empty string rather than throwing, so the streaming loop can skip
        // the write without a separate null check.
        if (item is null) return string.Empty;

        // Unknown kinds and a snapshot with no payload both produce an empty string, and only
        // these four event shapes ever reach the wire. The heartbeat starts with a colon, so SSE
        // clients treat it as a comment that keeps the connection alive without raising an event.
        // Bye and error fall back to "unknown" so the data line always carries valid JSON.
        return item.Kind switch
        {
            LiveStreamEventKind.Snapshot   => item.Snapshot is null ? string.Empty : $"event: snapshot\ndata: {JsonSerializer.Serialize(item.Snapshot, Json)}\n\n",
            LiveStreamEventKind.Heartbeat  => ": hb\n\n",
            LiveStreamEventKind.Bye        => $"event: bye\ndata: {JsonSerializer.Serialize(new { reason = item.ByeReason ?? "unknown" }, Json)}\n\n",
            LiveStreamEventKind.Error      => $"event: error\ndata: {JsonSerializer.Serialize(new { message = item.Message ?? "unknown" }, Json)}\n\n",
            _ => string.Empty
        };
    }
}
