using System.Text;
using Microsoft.AspNetCore.Http;

namespace cyvitix.telephony.contract.Helpers;

/// <summary>
/// Reads an uploaded announcement audio file and checks that it is WAV or MP3 audio, by its
/// extension and by its first bytes. A file that is not throws <see cref="InvalidOperationException"/>
/// with a message that says what is wrong; the upload actions answer it with 400.
/// </summary>
public static class AnnouncementAudioFileHelper
{
    private static readonly string[] Extensions = [".wav", ".mp3"];

    public static async Task<byte[]> ReadAndValidateAsync(IFormFile file, CancellationToken cancellationToken)
    {
        var extension = Path.GetExtension(file.FileName ?? string.Empty).ToLowerInvariant();
        if (!Extensions.Contains(extension))
        {
            throw new InvalidOperationException(
                $"Audio file '{file.FileName}' has an unsupported extension: only .wav and .mp3 files are accepted.");
        }

        using var buffer = new MemoryStream();
        await file.CopyToAsync(buffer, cancellationToken).ConfigureAwait(false);
        var bytes = buffer.ToArray();

        var valid = extension == ".wav" ? IsWav(bytes) : IsMp3(bytes);
        if (!valid)
        {
            throw new InvalidOperationException(
                $"Audio file '{file.FileName}' is not valid {(extension == ".wav" ? "WAV" : "MP3")} audio: its content does not match its extension.");
        }

        return bytes;
    }

    /// <summary>RIFF header with the WAVE form type.</summary>
    private static bool IsWav(byte[] bytes) =>
        bytes.Length >= 12 && Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF" && Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE";

    /// <summary>An ID3 tag, or an MPEG audio frame sync (eleven set bits).</summary>
    private static bool IsMp3(byte[] bytes) =>
        (bytes.Length >= 3 && Encoding.ASCII.GetString(bytes, 0, 3) == "ID3")
        || (bytes.Length >= 2 && bytes[0] == 0xFF && (bytes[1] & 0xE0) == 0xE0);
}

/// <summary>
/// Reads and checks an uploaded music-on-hold file; the same rules as announcement audio.
/// </summary>
public static class MohAudioFileHelper
{
    public static Task<byte[]> ReadAndValidateAsync(IFormFile file, CancellationToken cancellationToken) =>
        AnnouncementAudioFileHelper.ReadAndValidateAsync(file, cancellationToken);
}
