using Grpc.Core;
using CYVITIX.Service.Base.Models;

namespace cyvitix.telephony.contract.Helpers;

/// <summary>
/// Shared audio-upload guard for the create-with-audio flows.
///
/// The audio file travels inline in the create request as a gRPC message, so the
/// whole upload is capped by the inbound max message size of the participating
/// hosts. Those limits must allow at least <see cref="MaxGrpcMessageBytes"/>.
///
/// Anything that still exceeds the cap surfaces as the run-time
/// <c>RESOURCE_EXHAUSTED</c> status. <see cref="IsMessageTooLarge"/> recognises
/// that so the REST layer can answer <c>413 Payload Too Large</c> instead of the
/// generic <c>500</c> the gRPC status would otherwise map to.
/// </summary>
public static class AudioUploadLimits
{
    /// <summary>
    /// Upper bound on a single create request carrying audio.
    /// </summary>
    public const int MaxGrpcMessageBytes = 15 * 1024 * 1024;

    /// <summary>
    /// True when <paramref name="exception"/> is the run-time
    /// <c>RESOURCE_EXHAUSTED</c> status surfaced by an over-limit inbound
    /// message, so a controller can translate it to a friendlier
    /// <c>413 Payload Too Large</c> answer.
    /// </summary>
    public static bool IsMessageTooLarge(Exception exception)
        => exception is RpcException rpc && rpc.StatusCode == StatusCode.ResourceExhausted;

    /// <summary>
    /// Shared GrpcError payload carried in the translated 413 body.
    /// </summary>
    /// <param name="audioKind">Human label, e.g. "announcement" or "access number".</param>
    public static GrpcError TooLargeError(string audioKind) => new()
    {
        Title = "Audio file too large",
        Details = $"The {audioKind} audio file is too large. The maximum supported size is {MaxGrpcMessageBytes / (1024 * 1024)} MB.",
        ErrorCode = "InvalidInput"
    };
}
