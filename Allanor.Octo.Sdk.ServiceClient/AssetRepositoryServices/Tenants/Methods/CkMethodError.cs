namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// The error of a method invocation: the short <see cref="Code"/> with its <see cref="Parameters"/>, the message and the
/// structured <see cref="Details"/>.
/// </summary>
public sealed record CkMethodError(
    string Code,
    string Message,
    IReadOnlyDictionary<string, string> Parameters,
    IReadOnlyList<CkMethodErrorDetail> Details);
