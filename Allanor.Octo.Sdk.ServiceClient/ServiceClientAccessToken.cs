namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Holds the access token of the service clients; setting it raises <see cref="AccessTokenUpdated"/>.
/// </summary>
public class ServiceClientAccessToken : IServiceClientAccessToken
{
    private string? _accessToken;

    /// <inheritdoc />
    public string? AccessToken
    {
        get => _accessToken;
        set
        {
            _accessToken = value;
            AccessTokenUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <inheritdoc />
    public event EventHandler? AccessTokenUpdated;
}
