namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Some constants regarding multi purpose mail extensions.
/// </summary>
public static class MimeTypes
{
    /// <summary>
    /// Plain text with no particular formatting.
    /// </summary>
    public const string MimeText = "text/plain";

    /// <summary>
    /// JSON mime type.
    /// </summary>
    public const string MimeTypeJson = "application/json";

    /// <summary>
    /// ZIP mime type.
    /// </summary>
    public const string MimeTypeZip = "application/zip";

    /// <summary>
    /// GZIP mime type.
    /// </summary>
    public const string MimeTypeGzip = "application/gzip";

    /// <summary>
    /// GZIP mime type (x-gzip).
    /// </summary>
    public const string MimeTypeXGzip = "application/x-gzip";

    /// <summary>
    /// ZIP mime type for x-zip-compressed.
    /// </summary>
    public const string MimeTypeXZipCompressed = "application/x-zip-compressed";

    /// <summary>
    /// YAML mime type.
    /// </summary>
    public const string MimeTypeYaml = "application/x-yaml";

    /// <summary>
    /// Unknown content.
    /// </summary>
    public const string Unknown = "application/octet-stream";
}
