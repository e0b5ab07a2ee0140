namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// State of the per-tenant features; a missing feature status counts as not enabled.
/// </summary>
public class TenantFeaturesStatusDto
{
  /// <summary>
  /// State of the AI services.
  /// </summary>
  public TenantFeatureStatusDto? AiServices { get; set; }

  /// <summary>
  /// State of the communication services.
  /// </summary>
  public TenantFeatureStatusDto? Communication { get; set; }

  /// <summary>
  /// State of the reporting services.
  /// </summary>
  public TenantFeatureStatusDto? Reporting { get; set; }

  /// <summary>
  /// State of the stream data services.
  /// </summary>
  public TenantFeatureStatusDto? StreamData { get; set; }
}
