using System.Net;

namespace Allanor.Octo.Sdk.ServiceClient.BotServices;

/// <summary>
/// A tus upload failed and could not be recovered — either a single PATCH repeatedly, or the
/// query of the file head.
/// </summary>
/// <param name="statusCode">
/// The HTTP status of the failing request. <see cref="HttpStatusCode.RequestEntityTooLarge"/>
/// (413) means a part reached the body limit of the server or its ingress — lower
/// <see cref="BotServiceClientOptions.TusPartSizeBytes"/>. <see langword="null"/> when the
/// connection was lost before a response arrived.
/// </param>
[Serializable]
public sealed class TusUploadException(
    string message,
    HttpStatusCode? statusCode,
    long partNumber,
    long partCount,
    long offset,
    long partSizeBytes,
    Exception? inner = null)
    : ServiceClientException(message, inner)
{

    /// <summary>
    /// The HTTP status of the failing request. <see cref="HttpStatusCode.RequestEntityTooLarge"/>
    /// (413) means a part reached the body limit of the server or its ingress — lower
    /// <see cref="BotServiceClientOptions.TusPartSizeBytes"/>. <see langword="null"/> when the
    /// connection was lost before a response arrived.
    /// </summary>
    public HttpStatusCode? StatusCode { get; } = statusCode;

    /// <summary>
    /// 1-based index of the part that failed.
    /// </summary>
    public long PartNumber { get; } = partNumber;

    public long PartCount { get; } = partCount;

    /// <summary>
    /// The offset known when the failure happened, not necessarily the server's.
    /// </summary>
    public long Offset { get; } = offset;

    /// <summary>
    /// The value the caller passed. Zero or negative means the whole file was one part.
    /// </summary>
    public long PartSizeBytes { get; } = partSizeBytes;
}
