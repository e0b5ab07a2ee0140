namespace Allanor.Octo.Sdk.ServiceClient.ReportingServices;

/// <summary>
/// Configuration options for the Reporting services client (tenant-scoped).
/// </summary>
public class ReportingServicesClientOptions : ServiceClientOptions
{
    /// <summary>
    /// Tenant id for Reporting calls. Only needed for multi-tenant deployments; a single-tenant deployment
    /// leaves this null.
    /// </summary>
    public string? TenantId { get; set; }
}
