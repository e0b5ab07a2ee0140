using Allanor.Octo.Communication.Contracts.DataTransferObjects;

namespace Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;

/// <summary>
/// Disables every enabled per-tenant feature for a tenant.
/// Feature state is conditional: a tenant can hold AiServices + Reporting while having Communication/StreamData
/// disabled, so this disables only what IS enabled, in an explicit, deterministic order.
/// </summary>
public static class TenantFeatureDisabler
{
    /// <summary>Human-readable feature label for status output.</summary>
    public static string DisplayName(TenantFeatureKind feature) => feature switch
    {
        TenantFeatureKind.AiServices => "AI Services",
        TenantFeatureKind.Communication => "Communication",
        TenantFeatureKind.Reporting => "Reporting",
        TenantFeatureKind.StreamData => "Stream Data",
        _ => throw new ArgumentOutOfRangeException(nameof(feature), feature, null),
    };

    /// <summary>Returns the features that are currently tenant-enabled, in a stable order.</summary>
    public static IReadOnlyList<TenantFeatureKind> GetEnabled(TenantFeaturesStatusDto status)
    {
        ArgumentNullException.ThrowIfNull(status);

        var enabled = new List<TenantFeatureKind>();
        // A missing sub-status counts as not enabled. The order of these checks sets the order in
        // which features are disabled and reported.
        if (status.AiServices?.TenantEnabled ?? false) enabled.Add(TenantFeatureKind.AiServices);
        if (status.Communication?.TenantEnabled ?? false) enabled.Add(TenantFeatureKind.Communication);
        if (status.Reporting?.TenantEnabled ?? false) enabled.Add(TenantFeatureKind.Reporting);
        if (status.StreamData?.TenantEnabled ?? false) enabled.Add(TenantFeatureKind.StreamData);

        return enabled;
    }

    /// <summary>
    /// Disables every currently-enabled feature for the tenant via the provided switches, capturing per-feature
    /// success/failure in order. A feature already disabled is skipped silently. Failures are surfaced as
    /// Failed entries; cancellation is propagated.
    /// </summary>
    public static async Task<TenantFeatureDisableReport> DisableEnabledAsync(
        TenantFeaturesStatusDto status,
        ITenantFeatureSwitches switches)
    {
        // status is checked inside GetEnabled, so either null argument throws before any switch is
        // called.
        ArgumentNullException.ThrowIfNull(switches);

        var results = new List<TenantFeatureDisableResult>();

        foreach (var feature in GetEnabled(status))
        {
            // Each feature has its own try, so one failure is recorded and the remaining features
            // are still attempted, one at a time in GetEnabled order.
            try
            {
                await (feature switch
                {
                    TenantFeatureKind.AiServices => switches.DisableAiAsync(),
                    TenantFeatureKind.Communication => switches.DisableCommunicationAsync(),
                    TenantFeatureKind.Reporting => switches.DisableReportingAsync(),
                    TenantFeatureKind.StreamData => switches.DisableStreamDataAsync(),
                    _ => throw new ArgumentOutOfRangeException(nameof(feature), feature, null),
                });
                results.Add(new TenantFeatureDisableResult(feature, true));
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // A cancellation is not caught here: it ends the loop and the partial results are
                // discarded. Only the exception message is kept.
                results.Add(new TenantFeatureDisableResult(feature, false, e.Message));
            }
        }

        return new TenantFeatureDisableReport(results);
    }
}
