namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>
/// A streamed file response. Disposing releases the response stream and then the optional owner
/// (e.g. the underlying HTTP response), so callers only need this one disposable.
/// </summary>
public sealed class FileDownload(
    Stream content,
    string fileName,
    string contentType,
    long? contentLength,
    string? eTag = null,
    IDisposable? owner = null) : IDisposable, IAsyncDisposable
{
    /// <summary>The response stream. Live until this download is disposed — never read after disposal.</summary>
    public Stream Content { get; } = content;

    /// <summary>The download name.</summary>
    public string FileName { get; } = fileName;

    /// <summary>The response content type.</summary>
    public string ContentType { get; } = contentType;

    /// <summary>The response length when declared.</summary>
    public long? ContentLength { get; } = contentLength;

    /// <summary>The entity tag of the served state.</summary>
    public string? ETag { get; } = eTag;

    /// <summary>Disposes the stream, then the owner.</summary>
    public void Dispose()
    {
        // The stream is disposed before the owner it may be read from.
        Content.Dispose();
        owner?.Dispose();
    }

    /// <summary>Async disposal, awaiting the stream first.</summary>
    public async ValueTask DisposeAsync()
    {
        await Content.DisposeAsync().ConfigureAwait(false);
        // The owner is only IDisposable, so it is disposed synchronously after the stream's async
        // disposal.
        owner?.Dispose();
    }
}
