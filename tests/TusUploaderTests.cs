/*
 * Tests TusUploader.UploadAsync, which uploads a file in parts to a tus location, against an
 * in-memory server. The server checks each PATCH's Upload-Offset against the bytes it holds, keeps
 * some or all of the body and can fail after keeping it. Upload writes bytes 0..length-1 to a temp
 * file, uploads with no retry delay and deletes the file. The tests cover short confirmations,
 * lost answers, empty files and parts, and refused or stalled parts.
 */
using System.Net;
using Allanor.Octo.Sdk.ServiceClient.BotServices;
using Xunit;

public class TusUploaderTests
{
    private static readonly Uri Location = new("http://bots.test/files/upload-1");

    /// <summary>
    /// A tus server in memory: HEAD tells the bytes it holds; PATCH at that offset keeps what
    /// <c>keep</c> allows of the body (by PATCH number) and answers with the new offset, or with
    /// the status <c>fail</c> gives after keeping it.
    /// </summary>
    private sealed class TusServer(Func<int, int>? keep = null, Func<int, HttpStatusCode?>? fail = null) : HttpMessageHandler
    {
        /// <summary>
        /// Bytes the server has kept, in order; their count is the offset it reports.
        /// </summary>
        public List<byte> Received { get; } = [];

        /// <summary>
        /// Counts every PATCH, including ones refused for a wrong offset.
        /// </summary>
        public int Patches { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = new HttpResponseMessage(HttpStatusCode.NoContent);
            if (request.Method == HttpMethod.Patch)
            {
                Patches++;
                // A PATCH at the wrong offset gets 409 and nothing is kept.
                if (request.Headers.GetValues("Upload-Offset").Single() != Received.Count.ToString())
                    return new HttpResponseMessage(HttpStatusCode.Conflict);
                var body = await request.Content!.ReadAsByteArrayAsync(cancellationToken);
                // keep caps the bytes kept for that PATCH number; without it the whole body is
                // kept.
                Received.AddRange(body.Take(keep?.Invoke(Patches) ?? body.Length));
                // The failure comes after keeping, so the bytes are stored even though the client
                // sees an error.
                if (fail?.Invoke(Patches) is { } status)
                    return new HttpResponseMessage(status);
            }
            // Every answer that is not a failure, HEAD or PATCH, reports the total held.
            response.Headers.Add("Upload-Offset", Received.Count.ToString());
            return response;
        }
    }

    private static async Task<byte[]> Upload(TusServer server, int length, long partSizeBytes, List<double>? progress = null)
    {
        var path = Path.GetTempFileName();
        // Byte values wrap at 256, so the content stays checkable at any length.
        var bytes = Enumerable.Range(0, length).Select(i => (byte)i).ToArray();
        await File.WriteAllBytesAsync(path, bytes);
        try
        {
            // progress.Add receives the progress values; the last one is 1 when done.
            await TusUploader.UploadAsync(new HttpClient(server), Location, path, partSizeBytes, progress is null ? null : progress.Add,
                retryDelay: TimeSpan.Zero);
            return bytes;
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public async Task UploadsTheWholeFileWhenTheServerConfirmsLessThanAPart()
    {
        // The first PATCH sends 4 bytes but only 3 are kept; the remaining 5 bytes take two more
        // PATCHes, so 3 in all.
        var server = new TusServer(keep: patch => patch == 1 ? 3 : int.MaxValue);
        var progress = new List<double>();

        var bytes = await Upload(server, 8, 4, progress);

        Assert.Equal(bytes, server.Received);
        Assert.Equal(3, server.Patches);
        Assert.Equal(1, progress[^1]);
    }

    [Fact]
    public async Task CompletesAnEmptyFileAndAnEmptyLastPart()
    {
        // An empty file finishes with a part size of 0 and of 4 alike, and nothing is stored.
        foreach (var partSizeBytes in new[] { 0L, 4L })
        {
            var empty = new TusServer();
            await Upload(empty, 0, partSizeBytes);
            Assert.Empty(empty.Received);
        }

        // The second PATCH's answer is lost after the server kept it; the retry reads offset 8
        // and sends the rest, so the third part is empty.
        var server = new TusServer(fail: patch => patch == 2 ? HttpStatusCode.BadGateway : default(HttpStatusCode?));
        var bytes = await Upload(server, 10, 4);
        Assert.Equal(bytes, server.Received);
    }

    [Fact]
    public async Task EndsAtARefusedOrUnmovedPart()
    {
        // 413 on the first part: the exception carries the status, part 1 and part count 2 (8
        // bytes in parts of 4).
        var refused = await Assert.ThrowsAsync<TusUploadException>(() =>
            Upload(new TusServer(fail: _ => HttpStatusCode.RequestEntityTooLarge), 8, 4));
        Assert.Equal((HttpStatusCode.RequestEntityTooLarge, 1L, 2L), (refused.StatusCode, refused.PartNumber, refused.PartCount));

        // The server never keeps anything, so the offset never moves and the upload throws instead
        // of repeating the part.
        await Assert.ThrowsAsync<TusUploadException>(() => Upload(new TusServer(keep: _ => 0), 8, 4));
    }
}
