namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Cache for tenant-scoped access tokens.
/// </summary>
public interface ITenantTokenStore
{
    /// <summary>
    /// Gets the cached token for the specified tenant.
    /// </summary>
    /// <param name="tenantId">The target tenant ID.</param>
    /// <returns>The cached tenant token, or null if no cached token exists.</returns>
    CachedTenantToken? Get(string tenantId);

    /// <summary>
    /// Stores a token for the specified tenant.
    /// </summary>
    /// <param name="tenantId">The target tenant ID.</param>
    /// <param name="token">The cached tenant token to store.</param>
    void Set(string tenantId, CachedTenantToken token);
}
