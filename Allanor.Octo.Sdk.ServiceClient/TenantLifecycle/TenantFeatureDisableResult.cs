namespace Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;

/// <summary>
/// Outcome of disabling one feature; <see cref="Message"/> tells why it failed.
/// </summary>
public sealed record TenantFeatureDisableResult(TenantFeatureKind Feature, bool Disabled, string? Message = null);
