namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Method-reported progress (OPENMES-7389): a bounded <see cref="Percent"/>, a locale-neutral <see cref="StageCode"/>
/// (catalogued at CmM.App.Method.Progress.Stages/{Scope}/{StageCode} — no SDK-side map), and <see cref="Parameters"/>
/// interpolated into the display pattern (concrete values under the stage's REQ-035-4 name category).
/// </summary>
public sealed record CkOperationProgress(int? Percent, string? StageCode, IReadOnlyDictionary<string, string> Parameters);
