namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Settings shared by every service client.
/// </summary>
public class ServiceClientOptions
{
    /// <summary>
    /// Base address of the service, e.g. <c>https://assets.example.com/</c>.
    /// </summary>
    public Uri? EndpointUri { get; set; }

    /// <summary>
    /// Timeout of the shared <see cref="HttpClient"/> of a client; 100 seconds unless set.
    /// </summary>
    public TimeSpan HttpClientTimeout { get; set; } = TimeSpan.FromSeconds(100);
}
