using System.Net;

namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// A service answered with an unsuccessful HTTP status. <see cref="ResponseContent"/> keeps the
/// response body, which <see cref="ServiceProblem.TryParse"/> reads.
/// </summary>
[Serializable]
public class ServiceClientResultException : ServiceClientException
{
    public ServiceClientResultException(string message, HttpStatusCode httpStatusCode, Exception? innerException)
        : base(message, innerException)
    {
        HttpStatusCode = httpStatusCode;
    }

    /// <summary>The HTTP status of the response.</summary>
    public HttpStatusCode HttpStatusCode { get; }

    /// <summary>The response body, or <c>null</c> when none was read.</summary>
    public string? ResponseContent { get; init; }
}
