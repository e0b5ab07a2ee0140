namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

using System.Net;

/// <summary>
/// Signals a failed filebrowser API call, carrying the service error code and detail. Derives from
/// <see cref="ServiceClientResultException"/>; callers match on <see cref="Code"/>.
/// </summary>
[Serializable]
public class FilesApiException : ServiceClientResultException
{
    /// <summary>
    /// Creates a filebrowser API exception for the given service error code.
    /// </summary>
    public FilesApiException(string code, HttpStatusCode httpStatusCode, string? detail, bool isGraphQlError = false, Exception? inner = null)
        : base(string.IsNullOrEmpty(detail) ? code : $"{code}: {detail}", httpStatusCode, inner)
    {
        // The code is stored apart from the message, which is "code: detail", or just the code
        // when detail is empty. This lets callers match on the code without parsing text.
        Code = code;
        Detail = detail;
        IsGraphQlError = isGraphQlError;
    }

    /// <summary>The service error code.</summary>
    public string Code { get; }

    /// <summary>The service detail text, if any.</summary>
    public string? Detail { get; }

    /// <summary>True when the failure was a GraphQL error, false for the HTTP endpoints.</summary>
    public bool IsGraphQlError { get; }
}
