/*
 * Turns a classified tenant token failure and the tenant id into a user-facing sentence that the
 * tenant token exceptions use as their message. The three-argument overload forwards to the
 * four-argument one with no error description. The four-argument overload builds a shared
 * provisioning hint and an optional OAuth error suffix, then picks one message per cause with a
 * switch. Any cause without its own arm falls back to a generic message.
 */
namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Builds user-facing messages for tenant token problems.
/// </summary>
public static class TenantTokenMessages
{
    /// <summary>
    /// Returns a user-facing message for a classified failure.
    /// </summary>
    public static string For(TenantTokenDenialCause cause, string tenantId, string? oauthError)
    {
        // With errorDescription null, a TenantUnavailable message has no parenthesized detail;
        // every other cause ignores the description anyway.
        return For(cause, tenantId, oauthError, null);
    }

    /// <summary>
    /// Returns a user-facing message for a classified failure, including the identity service's
    /// error_description when provided.
    /// </summary>
    /// <param name="cause">Classified cause.</param>
    /// <param name="tenantId">Tenant the token was requested for.</param>
    /// <param name="oauthError">OAuth error code returned by the identity server.</param>
    /// <param name="errorDescription">Raw error_description from the identity server, if any.</param>
    public static string For(TenantTokenDenialCause cause, string tenantId, string? oauthError,
        string? errorDescription)
    {
        // The hint is built on every call, but only the NotProvisioned, AccessToTenantDenied and
        // Forbidden messages append it. It repeats the tenant id inside the command, so tenant
        // "a/b" yields "-ttid a/b".
        var provisionHint = $"An administrator of tenant '{tenantId}' must provision your user there " +
                             $"(octo-cli -c ProvisionCurrentUser -ttid {tenantId}), also for newly created tenants.";
        // A null, empty or whitespace-only error adds nothing. "invalid_grant" becomes " (identity
        // error: invalid_grant)", and its leading space lets it sit directly before a period. Only
        // AccessToTenantDenied, ClientNotAllowed, SubjectTokenRejected, TenantUnknown and the
        // fallback arm use it.
        var detail = string.IsNullOrWhiteSpace(oauthError) ? string.Empty : $" (identity error: {oauthError})";

        // TenantUnavailable shows errorDescription rather than the OAuth error, and only when it
        // is not blank. TokenForOtherTenant, IdentityUnreachable, InvalidResponse and Forbidden
        // use neither. The discard arm catches any enum value without its own arm and appends the
        // OAuth detail.
        return cause switch
        {
            TenantTokenDenialCause.TokenForOtherTenant =>
                $"The access token in use was issued for another tenant than '{tenantId}' and is not sent to it. " +
                $"Run the command with a context for tenant '{tenantId}' or use a client that can exchange the token.",
            TenantTokenDenialCause.NotProvisioned => $"Your user is not provisioned in tenant '{tenantId}'. {provisionHint}",
            TenantTokenDenialCause.AccessToTenantDenied =>
                $"No token for tenant '{tenantId}' was issued: your user may not access that tenant{detail}. " +
                $"The tenant must be a descendant of your tenant and your user must be provisioned in it. {provisionHint}",
            TenantTokenDenialCause.ClientNotAllowed =>
                $"No token for tenant '{tenantId}' was issued: this client is not allowed to exchange tokens{detail}. " +
                "The identity service must allow the token-exchange grant for the client; use a context for the tenant instead.",
            TenantTokenDenialCause.SubjectTokenRejected =>
                $"No token for tenant '{tenantId}' was issued: the identity service did not accept your current " +
                $"sign-in{detail}. Sign in again (octo-cli -c LogIn).",
            TenantTokenDenialCause.TenantUnknown =>
                $"No token for tenant '{tenantId}' was issued: the tenant is not known to the identity service{detail}.",
            TenantTokenDenialCause.IdentityUnreachable =>
                $"No token for tenant '{tenantId}' was issued: the identity service could not be reached.",
            TenantTokenDenialCause.TenantUnavailable =>
                $"No token for tenant '{tenantId}' was issued: a tenant database the identity service needs is " +
                $"currently unavailable{(string.IsNullOrWhiteSpace(errorDescription) ? string.Empty : $" ({errorDescription})")}. " +
                "The identity service tries to repair a missing database user itself; retry in a minute, otherwise " +
                "an administrator must check the MongoDB user of the tenant database.",
            TenantTokenDenialCause.InvalidResponse =>
                $"No token for tenant '{tenantId}' was issued: the identity service answered without a usable token for that tenant.",
            TenantTokenDenialCause.Forbidden =>
                $"Access to tenant '{tenantId}' was denied (HTTP 403) although a token for that tenant was used. " +
                $"Your user has no role that permits this call there. {provisionHint}",
            _ => $"No token for tenant '{tenantId}' was issued{detail}."
        };
    }
}
