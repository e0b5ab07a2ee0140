using System.Collections.Concurrent;

namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Token store that keeps obtained tenant tokens for the lifetime of the process.
/// </summary>
public sealed class InMemoryTenantTokenStore : ITenantTokenStore
{
    /// <summary>
    /// Tenant keys compare case-insensitively, so "TenantA" and "tenanta" share one entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, CachedTenantToken> _tokens =
        new(StringComparer.OrdinalIgnoreCase);

    public CachedTenantToken? Get(string tenantId)
    {
        // Returns null when no token was stored for the tenant.
        return _tokens.GetValueOrDefault(tenantId);
    }

    public void Set(string tenantId, CachedTenantToken token)
    {
        // Replaces any earlier token for the tenant; the last writer wins.
        _tokens[tenantId] = token;
    }
}
