namespace Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;

/// <summary>
/// Result of disabling per-tenant features: which were disabled and which failed (with a message).
/// </summary>
public sealed class TenantFeatureDisableReport
{
    public TenantFeatureDisableReport(IReadOnlyList<TenantFeatureDisableResult> results)
    {
        Results = results;
    }

    public IReadOnlyList<TenantFeatureDisableResult> Results { get; }

    /// <summary>True when every attempted feature was disabled (or none needed disabling).</summary>
    public bool AllDisabled => Results.All(r => r.Disabled);

    /// <summary>
    /// Disabled and Failed filter Results lazily, so each enumeration re-runs the query in Results
    /// order. With no results, AllDisabled is true.
    /// </summary>
    public IEnumerable<TenantFeatureKind> Disabled => Results.Where(r => r.Disabled).Select(r => r.Feature);

    public IEnumerable<TenantFeatureDisableResult> Failed => Results.Where(r => !r.Disabled);
}
