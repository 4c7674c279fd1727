/*
 * Checks the list-query guards and the audio-upload helpers by calling them directly, without the
 * gateway. ListLookupQuery limits the search text and the id list, and it normalizes ids. The
 * audio helpers read an uploaded file and check its extension against its leading bytes. File
 * wraps a byte array as an upload, so each case sets the content and the name separately.
 */
using System.Text;
using cyvitix.telephony.contract.Controllers;
using cyvitix.telephony.contract.Helpers;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace CYVITIX.Telephony.Contract.Tests;

/// <summary>The list-query guards and the audio-upload check that the list and upload jobs rest on.</summary>
public class RulesTests
{
    [Fact]
    public void SearchLengthIsMeasuredAfterTrimming()
    {
        // The padded value is MaxSearchLength plus four characters and still passes, so the limit
        // applies to the trimmed text; one character over the limit with no padding is refused.
        Assert.Null(ListLookupQuery.Validate("  " + new string('x', ListLookupQuery.MaxSearchLength) + "  ", null, null));
        Assert.NotNull(ListLookupQuery.Validate(new string('x', ListLookupQuery.MaxSearchLength + 1), null, null));
    }

    [Fact]
    public void IdsAreCountedAfterSplittingAndDeduplication()
    {
        var distinct = Enumerable.Range(0, ListLookupQuery.MaxIds + 1).Select(i => $"id{i}");

        Assert.Equal("ids must contain at most 100 values.", ListLookupQuery.Validate(null, null, [string.Join(",", distinct)]));
        // Here MaxIds+1 values all reduce to "a", leaving one id, so the count is taken after
        // splitting and deduplication; the message above fixes MaxIds at 100.
        Assert.Null(ListLookupQuery.Validate(null, null, Enumerable.Repeat("a,a", ListLookupQuery.MaxIds + 1)));
    }

    [Fact]
    public void IdsAreSplitTrimmedAndDeduplicatedAndNothingLeftIsNoFilter()
    {
        // Nulls and empty pieces are dropped and first-seen order is kept, so the trailing "b"
        // adds nothing.
        Assert.Equal(["a", "b", "c"], ListLookupQuery.Normalize([" a , b", null, "a,,c", "b"]));
        Assert.Null(ListLookupQuery.Normalize([" , ", ""]));
        Assert.Null(ListLookupQuery.Clean("   "));
        Assert.Equal("x", ListLookupQuery.Clean(" x "));
    }

    private static IFormFile File(string name, byte[] bytes) => new FormFile(new MemoryStream(bytes), 0, bytes.Length, "AudioFile", name);

    [Theory]
    [InlineData("intro.MP3", new byte[] { (byte)'I', (byte)'D', (byte)'3', 4, 0 })]
    [InlineData("intro.mp3", new byte[] { 0xFF, 0xFB, 0x90, 0x64 })]
    [InlineData("intro.wav", new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F', 4, 0, 0, 0, (byte)'W', (byte)'A', (byte)'V', (byte)'E' })]
    public async Task WavAndMp3AudioIsReadWhole(string name, byte[] bytes)
    {
        // The uppercase .MP3 case shows the extension check ignores case; a file that passes comes
        // back as the whole byte array, unchanged.
        Assert.Equal(bytes, await AnnouncementAudioFileHelper.ReadAndValidateAsync(File(name, bytes), CancellationToken.None));
    }

    [Fact]
    public async Task AnotherExtensionIsRefusedByName()
    {
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            MohAudioFileHelper.ReadAndValidateAsync(File("hold.ogg", Encoding.ASCII.GetBytes("OggS")), CancellationToken.None));

        Assert.Contains("hold.ogg", error.Message);
        Assert.Contains("unsupported extension", error.Message);
    }

    [Fact]
    public async Task ContentThatDoesNotMatchItsExtensionIsRefused()
    {
        // ID3-tagged bytes under the allowed .wav name, so only the content check can refuse them.
        var mp3 = new byte[] { (byte)'I', (byte)'D', (byte)'3', 4, 0, 0, 0, 0, 0, 0, 0, 0 };

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            AnnouncementAudioFileHelper.ReadAndValidateAsync(File("hold.wav", mp3), CancellationToken.None));

        Assert.Contains("not valid WAV audio", error.Message);
    }
}
