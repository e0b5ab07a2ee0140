namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;

/// <summary>
/// Settings of a <see cref="ITenantClient"/>; <see cref="AssetServiceClientOptions.TenantId"/> names the tenant.
/// </summary>
public class TenantClientOptions : AssetServiceClientOptions
{
}
