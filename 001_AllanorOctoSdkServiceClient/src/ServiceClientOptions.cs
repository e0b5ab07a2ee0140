namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Settings shared by every service client.
/// </summary>
public class ServiceClientOptions
{
    /// <summary>
    /// Timeout of the shared <see cref="HttpClient"/> of a client; 100 seconds unless set.
    /// </summary>
    public TimeSpan HttpClientTimeout { get; set; } = TimeSpan.FromSeconds(100);
}
