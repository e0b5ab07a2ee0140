namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Store for tenant access tokens received via token exchange.
/// </summary>
public interface ITenantTokenStore
{
    /// <summary>
    /// Returns the cached token for the given tenant path, or null if none is available.
    /// </summary>
    /// <param name="tenantId">Target tenant path.</param>
    /// <returns>The cached token, or null if none is available.</returns>
    CachedTenantToken? Get(string tenantId);

    /// <summary>
    /// Caches a token for the given tenant path.
    /// </summary>
    /// <param name="tenantId">Target tenant path.</param>
    /// <param name="token">Token to cache.</param>
    void Set(string tenantId, CachedTenantToken token);
}
