namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Provides tenant-specific access tokens for server-side service clients.
/// </summary>
public interface ITenantTokenProvider
{
    /// <summary>
    /// Gets an access token scoped to the specified target tenant.
    /// </summary>
    /// <param name="targetTenantId">The tenant ID to get a token for.</param>
    /// <param name="subjectToken">The subject token used to prove identity for the exchange.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The access token for the target tenant.</returns>
    Task<string> GetAccessTokenAsync(string targetTenantId, string subjectToken, CancellationToken cancellationToken = default);
}
