namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// State of one per-tenant feature.
/// </summary>
public class TenantFeatureStatusDto
{
  /// <summary>
  /// Whether the feature is enabled for the tenant.
  /// </summary>
  public bool TenantEnabled { get; set; }
}
