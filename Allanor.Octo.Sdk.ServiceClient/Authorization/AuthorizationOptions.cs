namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

/// <summary>
/// Plain settings. Nothing here validates them, and AdditionalValidIssuers is an empty array until
/// set.
/// </summary>
public class AuthorizationOptions
{
    /// <summary>
    /// Issuer of the general auth server.
    /// This is the single source of truth for the authorization URL.
    /// </summary>
    public string? IssuerUri { get; set; }

    public string? ClientId { get; set; }

    public string? ClientSecret { get; set; }

    public string? TenantId { get; set; }

    /// <summary>
    /// Additional issuers that are accepted as equivalent to the configured <see cref="IssuerUri"/>,
    /// e.g. internal cluster addresses used for server-to-server communication.
    /// </summary>
    public string[] AdditionalValidIssuers { get; set; } = Array.Empty<string>();
}
