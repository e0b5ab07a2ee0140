namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// A tenant access token obtained by token exchange, together with its expiry (UTC) and a
/// fingerprint of the subject token that it was derived from.
/// </summary>
public sealed record CachedTenantToken(string AccessToken, DateTime ExpiresAtUtc, string SubjectFingerprint);
