using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Reads claims from an access token WITHOUT validating it.
/// Used only for detection, compares and fingerprints — authenticity is checked by the auth server and the resource.
/// </summary>
public static class AccessTokenInspector
{
    public const string TenantIdClaimType = "tenant_id";

    /// <summary>
    /// Tenant this token was issued for, or <c>null</c> when it cannot be determined.
    /// </summary>
    public static string? TryGetTenantId(string? accessToken)
    {
        if (string.IsNullOrWhiteSpace(accessToken))
        {
            return null;
        }

        // A JWT has three segments: header, payload and signature. The signature is never checked
        // here.
        var parts = accessToken.Split('.');
        if (parts.Length != 3)
        {
            return null;
        }

        try
        {
            // Base64url to standard base64.
            var base64 = parts[1].Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four: length 22 gets (4 - 2) % 4 = 2 characters, while length
            // 24 gets none.
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');

            using var payload = JsonDocument.Parse(Convert.FromBase64String(base64));
            // A payload that is not an object, or a claim that is not a string, yields null.
            if (payload.RootElement.ValueKind == JsonValueKind.Object &&
                payload.RootElement.TryGetProperty(TenantIdClaimType, out var claim) &&
                claim.ValueKind == JsonValueKind.String)
            {
                var value = claim.GetString();
                return string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }
        catch (Exception ex) when (ex is FormatException or JsonException or ArgumentException)
        {
            // Not a JWT that can be read — treat as claim missing.
        }

        return null;
    }

    /// <summary>
    /// <c>true</c> as soon as the tenant sits in the token and differs from <paramref name="tenantId"/>.
    /// </summary>
    public static bool IsIssuedForOtherTenant(string? accessToken, string? tenantId)
    {
        var tokenTenant = TryGetTenantId(accessToken);
        // A token without a tenant is never reported as foreign. The comparison ignores case, and
        // a null tenantId makes any token tenant count as foreign.
        return tokenTenant != null && !string.Equals(tokenTenant, tenantId, StringComparison.OrdinalIgnoreCase);
    }

    internal static string Fingerprint(string value)
    {
        // Uppercase hex of SHA-256 over the UTF-8 bytes, always 64 characters.
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(value)));
    }
}
