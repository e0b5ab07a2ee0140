namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Exception thrown when a token was issued for a different tenant than the one to access.
/// </summary>
[Serializable]
public class TenantTokenMismatchException : ServiceClientException
{
    /// <summary>
    /// Creates a new instance of the TenantTokenMismatchException class.
    /// </summary>
    /// <param name="tenantId">Tenant the token was issued for.</param>
    public TenantTokenMismatchException(string tenantId)
        : base(TenantTokenMessages.For(TenantTokenDenialCause.TokenForOtherTenant, tenantId, null))
    {
        // The cause is fixed to TokenForOtherTenant, and unlike the exchange-denied exception, no
        // OAuth error or description is kept.
        TenantId = tenantId;
    }

    /// <summary>
    /// Gets the tenant the token was issued for.
    /// </summary>
    public string TenantId { get; }
}
