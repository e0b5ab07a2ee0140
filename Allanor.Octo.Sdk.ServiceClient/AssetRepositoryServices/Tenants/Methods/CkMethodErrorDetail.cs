namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Structured code-plus-parameters form of <see cref="CkMethodError"/> (OPENMES-7389): one entry of a method's <c>details</c>
/// extension. Carries the same short location <see cref="Code"/> and free-form <see cref="Parameters"/> as the aggregate
/// <c>errorCode</c>/<c>errorParameters</c> — there is exactly one code paradigm, the split form is the lossless carrier.
/// </summary>
public sealed record CkMethodErrorDetail(string Code, IReadOnlyDictionary<string, string> Parameters);
