namespace Allanor.Octo.Sdk.ServiceClient.IdentityServices;

/// <summary>
/// Configuration options for the Identity service client.
/// </summary>
public class IdentityServiceClientOptions : ServiceClientOptions
{
    /// <summary>
    /// Tenant id for Identity calls. Must be set on multi-tenant deployments and stays null on a
    /// single-tenant installation.
    /// </summary>
    public string? TenantId { get; set; }
}
