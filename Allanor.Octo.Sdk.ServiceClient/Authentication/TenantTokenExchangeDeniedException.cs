namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Exception thrown when the identity server denies a token exchange for a tenant - e.g. when the
/// user is not provisioned in the target tenant (user-token endpoint) or the client is not allowed
/// to exchange tokens (client-token endpoint). Carries the OAuth error so callers can distinguish
/// an outright denial (permanent) from transient failures.
/// </summary>
[Serializable]
public class TenantTokenExchangeDeniedException : ServiceClientException
{
    /// <summary>
    /// Creates a new instance of the TenantTokenExchangeDeniedException class.
    /// </summary>
    /// <param name="tenantId">Tenant the token was requested for.</param>
    /// <param name="cause">Classified cause of the denial.</param>
    /// <param name="oauthError">OAuth error code returned by the identity server (e.g. "invalid_grant").</param>
    /// <param name="inner">Inner exception, e.g. the token request failure.</param>
    public TenantTokenExchangeDeniedException(string tenantId, TenantTokenDenialCause cause, string? oauthError = null,
        Exception? inner = null)
        : this(tenantId, cause, oauthError, inner, null)
    {
    }

    /// <summary>
    /// Creates a new instance of the TenantTokenExchangeDeniedException class.
    /// </summary>
    /// <param name="tenantId">Tenant the token was requested for.</param>
    /// <param name="cause">Classified cause of the denial.</param>
    /// <param name="oauthError">OAuth error code returned by the identity server.</param>
    /// <param name="inner">Inner exception, e.g. the token request failure.</param>
    /// <param name="errorDescription">Raw error_description from the identity server (carries details
    /// such as which tenant database could not be opened).</param>
    public TenantTokenExchangeDeniedException(string tenantId, TenantTokenDenialCause cause, string? oauthError,
        Exception? inner, string? errorDescription)
        : base(TenantTokenMessages.For(cause, tenantId, oauthError, errorDescription), inner)
    {
        // The raw inputs are kept next to the formatted message, so callers can branch on Cause or
        // OAuthError without parsing text.
        TenantId = tenantId;
        Cause = cause;
        OAuthError = oauthError;
        // Stored for every cause, but the message only shows it for TenantUnavailable. The
        // four-argument constructor always passes null.
        ErrorDescription = errorDescription;
    }

    /// <summary>
    /// Gets the tenant the token was requested for.
    /// </summary>
    public string TenantId { get; }

    /// <summary>
    /// Gets the classified cause of the denial, which callers use to pick actionable messages.
    /// </summary>
    public TenantTokenDenialCause Cause { get; }

    /// <summary>
    /// Gets the OAuth error code returned by the identity server, if any.
    /// </summary>
    public string? OAuthError { get; }

    /// <summary>
    /// Gets the raw error_description from the identity server, if any.
    /// </summary>
    public string? ErrorDescription { get; }
}
