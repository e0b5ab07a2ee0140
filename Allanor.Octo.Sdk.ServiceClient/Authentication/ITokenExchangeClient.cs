namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Client interface for OIDC token exchange.
/// Exchanges a subject token for a new token scoped to a different tenant.
/// </summary>
public interface ITokenExchangeClient
{
    /// <summary>
    /// Exchanges the current subject token for a new token bound to the specified target tenant.
    /// </summary>
    /// <param name="subjectToken">The subject's access token (user or service account token).</param>
    /// <param name="targetTenantId">The tenant ID to bind the new token to.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Authentication result with a tenant-bound access token.</returns>
    Task<AuthenticationData> ExchangeTokenForTenantAsync(string subjectToken, string targetTenantId, CancellationToken cancellationToken = default);
}

/// <summary>
/// Classifies why a tenant token exchange was denied.
/// </summary>
public enum TenantTokenDenialCause
{
    /// <summary>No classified cause.</summary>
    Unknown,

    /// <summary>The subject token carries a different tenant binding than requested.</summary>
    TokenForOtherTenant,

    /// <summary>Access to the target tenant was denied.</summary>
    AccessToTenantDenied,

    /// <summary>The user is not provisioned in the tenant.</summary>
    NotProvisioned,

    /// <summary>The calling client is not allowed for the target tenant.</summary>
    ClientNotAllowed,

    /// <summary>The subject token is invalid or expired.</summary>
    SubjectTokenRejected,

    /// <summary>The target tenant id is unknown.</summary>
    TenantUnknown,

    /// <summary>The identity service could not be reached or failed.</summary>
    IdentityUnreachable,

    /// <summary>The exchange response could not be parsed.</summary>
    InvalidResponse,

    /// <summary>The exchange was forbidden.</summary>
    Forbidden,

    /// <summary>The tenant is currently unavailable.</summary>
    TenantUnavailable,
}
