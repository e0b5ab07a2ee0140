using System.Net;
using System.Net.Http.Headers;

namespace Allanor.Octo.Sdk.ServiceClient.BotServices;

/// <summary>
/// Uploads a file against a tus.io 1.0.0 endpoint with the core protocol: reading the offset
/// with HEAD and sending the remainder with PATCH.
/// </summary>
/// <remarks>
/// <para>
/// Every request gets its own timeout, linked to the caller’s cancellation. The per-request
/// timeout is applied to each PATCH and HEAD on its own, so it does not accumulate across a
/// large upload.
/// </para>
/// <para>
/// A failed or interrupted PATCH does not end the upload: the file offset is read again with
/// HEAD, which tells how far the bytes reached the server, and the upload continues from there.
/// A part is abandoned after the configured number of attempts.
/// </para>
/// </remarks>
internal static class TusUploader
{
    private const string TusVersion = "1.0.0";
    private const string TusResumableHeader = "Tus-Resumable";
    private const string UploadOffsetHeader = "Upload-Offset";
    private const string OffsetContentType = "application/offset+octet-stream";

    /// <summary>
    /// Per-request timeout: reading the offset, and a timeout for a single PATCH. Retrying the
    /// part restarts the timeout.
    /// </summary>
    public static readonly TimeSpan DefaultPartTimeout = TimeSpan.FromMinutes(30);

    /// <summary>Pause before each retry, growing linearly with the position in the sequence.</summary>
    public static readonly TimeSpan DefaultRetryDelay = TimeSpan.FromSeconds(2);

    public const int DefaultMaxRetries = 5;

    /// <summary>
    /// Preconditions: httpClient, fileLocation and filePath must be non-null, and maxRetries must
    /// be at least 1. It counts attempts per part, so 5 allows at most five PATCHes for one part. A
    /// partSizeBytes of zero or below sends the whole file as one part.
    /// </summary>
    public static async Task UploadAsync(
        HttpClient httpClient,
        Uri fileLocation,
        string filePath,
        long partSizeBytes,
        Action<double>? progressCallback = null,
        int maxRetries = DefaultMaxRetries,
        TimeSpan? retryDelay = null,
        TimeSpan? partTimeout = null,
        Func<string?>? accessTokenProvider = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(httpClient);
        ArgumentNullException.ThrowIfNull(fileLocation);
        ArgumentNullException.ThrowIfNull(filePath);
        if (maxRetries < 1) throw new ArgumentOutOfRangeException(nameof(maxRetries), "Must be at least 1.");

        var length = new FileInfo(filePath).Length;
        // At least one byte, so an empty file gives no zero divisor below and goes as one empty part.
        var partSize = partSizeBytes > 0 ? partSizeBytes : Math.Max(1L, length);
        // Ceiling division: a 10 MiB file with 4 MiB parts gives (10 + 4 - 1) / 4 = 3 parts, the
        // last one 2 MiB.
        var partCount = Math.Max(1L, (length + partSize - 1) / partSize);
        var delay = retryDelay ?? DefaultRetryDelay;
        var timeout = partTimeout ?? DefaultPartTimeout;

        var offset = 0L;
        for (var partNumber = 1; partNumber <= partCount; partNumber++)
        {
            var size = Math.Min(partSize, length - offset);
            var attempt = 0;
            while (true)
            {
                // Checked before every attempt, so a cancelled caller never causes another HEAD or
                // PATCH.
                cancellationToken.ThrowIfCancellationRequested();

                // Only a retry asks the server. The first attempt of a part starts at the offset
                // the previous part confirmed.
                if (attempt > 0)
                {
                    // The file offset shows how far the upload got and where it has to continue.
                    offset = await ReadOffsetAsync(
                        httpClient, fileLocation, partNumber, partCount, offset, partSizeBytes,
                        timeout, accessTokenProvider, cancellationToken);

                    if (offset >= length)
                    {
                        // The whole file is at the server — except when it got more than the
                        // file is long, which no retry shall paper over.
                        EnsureWithinFile(offset, length, partNumber, partCount, partSizeBytes);
                        progressCallback?.Invoke(1);
                        return;
                    }
                    progressCallback?.Invoke(Fraction(offset, length));
                    size = Math.Min(partSize, length - offset);
                }

                try
                {
                    var newOffset = await SendPartAsync(
                        httpClient, fileLocation, filePath, offset, size, partNumber, partCount,
                        partSizeBytes, length, progressCallback, timeout, accessTokenProvider,
                        cancellationToken);

                    if (newOffset == offset && offset < length)
                        throw new TusUploadException(
                            $"Upload of part {partNumber} of {partCount} (offset {offset}) was answered with the unchanged offset {newOffset}.",
                            null, partNumber, partCount, offset, partSizeBytes);

                    // The server may confirm less than the whole part, so the next part starts at
                    // the confirmed offset and not at offset + size.
                    offset = newOffset;
                    // Bytes left after the last counted part get a part of their own.
                    if (partNumber == partCount && offset < length) partCount++;
                    // A progress without the confirmation of the server is never reported.
                    progressCallback?.Invoke(Fraction(offset, length));
                    break;
                }
                catch (PartFailure ex)
                {
                    // Only a PartFailure is retried. A TusUploadException from ReadOffsetAsync or
                    // from an unusable Upload-Offset ends the upload at once.
                    if (!ex.Retryable || attempt + 1 >= maxRetries)
                        throw ex.ToException(partNumber, partCount, offset, partSizeBytes);
                }

                attempt++;
                // Linear backoff: with 2 s this waits 2, 4, 6 and 8 s. Cancelling during the wait
                // throws OperationCanceledException.
                await Task.Delay(delay * attempt, cancellationToken);
            }
        }
    }

    private static void EnsureWithinFile(long offset, long length, long partNumber, long partCount,
        long partSizeBytes)
    {
        if (offset > length)
            throw new TusUploadException(
                $"The server reports offset {offset}, beyond the file length of {length} bytes.",
                null, partNumber, partCount, offset, partSizeBytes);
    }

    /// <summary>
    /// Clamped to 1, and an empty file counts as complete. For example, 3 MiB of 12 MiB gives 0.25.
    /// </summary>
    private static double Fraction(long offset, long length)
        => length > 0 ? Math.Min(1, (double)offset / length) : 1;

    /// <summary>
    /// Any failure, including a non-success status, becomes a non-retryable TusUploadException.
    /// Only the caller's own cancellation passes through unchanged.
    /// </summary>
    private static async Task<long> ReadOffsetAsync(HttpClient httpClient, Uri fileLocation,
        long partNumber, long partCount, long knownOffset, long partSizeBytes, TimeSpan timeout,
        Func<string?>? accessTokenProvider, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Head, fileLocation);
        request.Headers.Add(TusResumableHeader, TusVersion);
        ApplyAccessToken(request, accessTokenProvider);

        // A fresh linked source per request, so the timeout covers this HEAD alone and the
        // caller's token still cancels it.
        using var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        timeoutSource.CancelAfter(timeout);
        try
        {
            // Only the headers are needed, so the body is not buffered.
            using var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead,
                timeoutSource.Token);
            if (!response.IsSuccessStatusCode)
                throw new TusUploadException(
                    $"Reading the upload offset before part {partNumber} of {partCount} failed: {(int)response.StatusCode} {response.StatusCode}.",
                    response.StatusCode, partNumber, partCount, knownOffset, partSizeBytes);
            return ReadOffsetHeader(response)
                   ?? throw new TusUploadException(
                       $"Reading the upload offset before part {partNumber} of {partCount} failed: the server sent no Upload-Offset header.",
                       response.StatusCode, partNumber, partCount, knownOffset, partSizeBytes);
        }
        catch (Exception ex) when (ex is HttpRequestException or IOException
                                   || ex is OperationCanceledException
                                   && !cancellationToken.IsCancellationRequested)
        {
            // The filter reads as: HttpRequestException, IOException, or a cancellation that came
            // from the timeout and not the caller.
            throw new TusUploadException(
                $"Reading the upload offset before part {partNumber} of {partCount} failed: {ex.GetType().Name}.",
                null, partNumber, partCount, knownOffset, partSizeBytes, ex);
        }
    }

    /// <returns>The offset the server confirmed.</returns>
    private static async Task<long> SendPartAsync(HttpClient httpClient, Uri fileLocation,
        string filePath, long offset, long size, long partNumber, long partCount, long partSizeBytes,
        long length, Action<double>? progressCallback, TimeSpan timeout,
        Func<string?>? accessTokenProvider, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Patch, fileLocation);
        request.Headers.Add(TusResumableHeader, TusVersion);
        ApplyAccessToken(request, accessTokenProvider);
        // Invariant culture keeps the digits unlocalized, because the header must be a plain
        // decimal number.
        request.Headers.Add(UploadOffsetHeader, offset.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Expect: 100-continue lets a rejecting server answer without the body having to be
        // transmitted first.
        request.Headers.ExpectContinue = true;
        request.Content = new FilePartContent(filePath, offset, size,
            sent => progressCallback?.Invoke(Fraction(offset + sent, length)));

        using var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        timeoutSource.CancelAfter(timeout);
        try
        {
            using var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead,
                timeoutSource.Token);

            // A non-success status is turned into a PartFailure, which decides from the status
            // whether to retry.
            if (!response.IsSuccessStatusCode)
                throw PartFailure.FromStatus(response.StatusCode);

            var resultOffset = ReadOffsetHeader(response);
            // A confirmation that moves the offset back, or beyond the part, cannot be true. An
            // unchanged offset is right for an empty part; the caller judges the others.
            if (resultOffset is not { } newOffset || newOffset < offset || newOffset > offset + size)
                throw new TusUploadException(
                    $"Upload of part {partNumber} of {partCount} (offset {offset}) was answered with {(int)response.StatusCode} but without a usable Upload-Offset.",
                    response.StatusCode, partNumber, partCount, offset, partSizeBytes);
            // Guaranteed here to be at least offset and at most offset + size.
            return newOffset;
        }
        catch (Exception ex) when (ex is HttpRequestException or IOException
                                    || ex is OperationCanceledException
                                    && !cancellationToken.IsCancellationRequested)
        {
            // Only the own timeout counts as timeout — a cancellation from outside takes
            // precedence and leaves the loop.
            throw PartFailure.FromConnection(ex);
        }
    }

    /// <summary>
    /// The provider is called for every request, so each retry and each HEAD picks up a token that
    /// was refreshed in between. A null or empty token sends no Authorization header.
    /// </summary>
    private static void ApplyAccessToken(HttpRequestMessage request, Func<string?>? accessTokenProvider)
    {
        var token = accessTokenProvider?.Invoke();
        if (!string.IsNullOrEmpty(token))
            request.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
    }

    /// <summary>
    /// NumberStyles.None rejects signs and whitespace, so a negative or padded value yields null,
    /// like a missing header. Only the first header value is read.
    /// </summary>
    private static long? ReadOffsetHeader(HttpResponseMessage response)
        => response.Headers.TryGetValues(UploadOffsetHeader, out var values)
           && long.TryParse(values.FirstOrDefault(), System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var offset)
            ? offset
            : null;

    /// <summary>The failure of a PATCH, classified as retryable or not.</summary>
    private sealed class PartFailure : Exception
    {
        private readonly HttpStatusCode? _status;
        private readonly Exception? _cause;

        private PartFailure(HttpStatusCode? status, Exception? cause, bool retryable)
        {
            _status = status;
            _cause = cause;
            Retryable = retryable;
        }

        public bool Retryable { get; }

        public static PartFailure FromStatus(HttpStatusCode status)
        {
            // 408 Request Timeout, 409 Conflict: the server is at a different file offset and
            // reading it again adapts the upload. All 5xx are situations that pass. 413 goes in
            // no case: the part is bigger than the body limit of the server or the ingress in
            // front of it. Other 4xx mean a request we sent wrong ourselves.
            var retryable = (int)status >= 500 || status is HttpStatusCode.RequestTimeout
                                                or HttpStatusCode.Conflict;
            return new PartFailure(status, null, retryable);
        }

        /// <summary>
        /// A lost connection is always retryable, because the next attempt reads the real offset
        /// first.
        /// </summary>
        public static PartFailure FromConnection(Exception cause) => new(null, cause, retryable: true);

        public TusUploadException ToException(long partNumber, long partCount, long offset, long partSizeBytes)
        {
            var context = $"part {partNumber} of {partCount} (offset {offset}, at most {partSizeBytes} bytes)";
            if (_status is { } status)
            {
                // Only 413 gets the hint about lowering the part size.
                var hint = status == HttpStatusCode.RequestEntityTooLarge
                    ? " The request body is above the body limit of the server or the ingress in front of it; configure a smaller BotServiceClientOptions.TusPartSizeBytes."
                    : string.Empty;
                return new TusUploadException(
                    $"Upload of {context} was refused: {(int)status} {status}.{hint}",
                    status, partNumber, partCount, offset, partSizeBytes);
            }
            return new TusUploadException(
                $"Upload of {context} failed, the connection was lost ({_cause?.GetType().Name}). "
                + "A connection closed while the body is sent can also mean the ingress refused a body above its limit; configure a smaller BotServiceClientOptions.TusPartSizeBytes if this repeats.",
                null, partNumber, partCount, offset, partSizeBytes, _cause);
        }
    }

    /// <summary>
    /// A <see cref="HttpContent"/> that can be written again and again: it opens a fresh stream
    /// for each write.
    /// </summary>
    private sealed class FilePartContent : HttpContent
    {
        /// <summary>
        /// 81920 bytes stays below the 85000-byte large object heap threshold.
        /// </summary>
        private const int BufferSize = 81920;

        /// <summary>Distance at which a progress callback is reported.</summary>
        private const long ProgressStep = 1L << 20;

        private readonly string _filePath;
        private readonly long _offset;
        private readonly long _size;
        private readonly Action<long> _onSent;

        public FilePartContent(string filePath, long offset, long size, Action<long> onSent)
        {
            _filePath = filePath;
            _offset = offset;
            _size = size;
            _onSent = onSent;
            Headers.ContentType = new MediaTypeHeaderValue(OffsetContentType);
        }

        /// <summary>
        /// The overload without a token sends with CancellationToken.None.
        /// </summary>
        protected override Task SerializeToStreamAsync(Stream stream, TransportContext? context)
            => SerializeToStreamAsync(stream, context, CancellationToken.None);

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext? context,
            CancellationToken cancellationToken)
        {
            // The file is opened anew on each write, so a body sent a second time again starts at
            // _offset. FileShare.Read still lets other readers in but keeps writers out.
            await using var file = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.Read,
                BufferSize, useAsync: true);
            file.Seek(_offset, SeekOrigin.Begin);

            var buffer = new byte[BufferSize];
            long sent = 0;
            long reported = 0;
            while (sent < _size)
            {
                // The cast to int cannot overflow because the count is capped at buffer.Length.
                var read = await file.ReadAsync(buffer.AsMemory(0, (int)Math.Min(buffer.Length, _size - sent)),
                    cancellationToken);
                // This happens when the file shrank. The IOException matches the filter in
                // SendPartAsync and becomes a retryable PartFailure.
                if (read == 0)
                    throw new IOException("The file ended before the part was complete; it was changed during the upload.");
                await stream.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
                sent += read;
                if (sent - reported >= ProgressStep)
                {
                    reported = sent;
                    _onSent(sent);
                }
            }
        }

        /// <summary>
        /// The length is known, so the body goes with Content-Length instead of chunked transfer
        /// encoding.
        /// </summary>
        protected override bool TryComputeLength(out long length)
        {
            length = _size;
            return true;
        }
    }
}
