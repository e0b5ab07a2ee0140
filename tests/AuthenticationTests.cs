/*
 * Tests for the tenant token helpers. They cover reading the tenant claim from a JWT payload
 * without validating it, and deciding whether a token was issued for another tenant. They also
 * check the messages of the tenant token exceptions and that the token store keys tokens by tenant
 * without regard to case. Tokens are built by the Jwt helper, so each test controls the exact
 * payload JSON.
 */
using System.Text;
using Allanor.Octo.Sdk.ServiceClient;
using Allanor.Octo.Sdk.ServiceClient.Authentication;
using Xunit;

public class AuthenticationTests
{
    /// <summary>
    /// Builds a three-part token whose middle segment is the payload in base64url form (padding
    /// trimmed, '+' and '/' replaced), as JWTs carry it. The first segment is a fixed header and
    /// the last is a placeholder, not a signature.
    /// </summary>
    internal static string Jwt(string payloadJson) =>
        "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";

    [Fact]
    public void ReadsTheTenantClaimWithoutValidating()
    {
        var token = Jwt("""{"sub":"u?>","tenant_id":"plant7"}""");

        Assert.Equal("plant7", AccessTokenInspector.TryGetTenantId(token));
        // The comparison with the token's tenant ignores case, so plant7 against PLANT7 is not
        // foreign.
        Assert.False(AccessTokenInspector.IsIssuedForOtherTenant(token, "PLANT7"));
        Assert.True(AccessTokenInspector.IsIssuedForOtherTenant(token, "plant8"));
    }

    /// <summary>
    /// A payload with no tenant_id, a non-string tenant_id or a non-object payload gives no tenant,
    /// and such a token is not treated as foreign.
    /// </summary>
    [Theory]
    [InlineData("""{"sub":"u1"}""")]
    [InlineData("""{"tenant_id":42}""")]
    [InlineData("""["tenant_id"]""")]
    public void ATokenWithoutTenantIsNeverForeign(string payloadJson)
    {
        var token = Jwt(payloadJson);

        Assert.Null(AccessTokenInspector.TryGetTenantId(token));
        Assert.False(AccessTokenInspector.IsIssuedForOtherTenant(token, "plant7"));
    }

    /// <summary>
    /// Null, a token without dots and a token whose middle segment is not base64 all give a null
    /// tenant instead of throwing.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("opaque-reference-token")]
    [InlineData("a.%%%.c")]
    public void AnUnreadableTokenHasNoTenant(string? token) => Assert.Null(AccessTokenInspector.TryGetTenantId(token));

    [Fact]
    public void TheTenantTokenExceptionsCarryTheirMessages()
    {
        var mismatch = new TenantTokenMismatchException("plant7");
        var denied = new TenantTokenExchangeDeniedException("plant7", TenantTokenDenialCause.AccessToTenantDenied, "invalid_grant");
        // For an unavailable tenant, the last argument ("db down") is expected in the message and
        // the identity error ("x") is not.
        var unavailable = new TenantTokenExchangeDeniedException("plant7", TenantTokenDenialCause.TenantUnavailable, "x", null, "db down");

        Assert.IsAssignableFrom<ServiceClientException>(mismatch);
        Assert.StartsWith("The access token in use was issued for another tenant than 'plant7' and is not sent to it.", mismatch.Message);
        Assert.Contains("your user may not access that tenant (identity error: invalid_grant).", denied.Message);
        Assert.Contains("octo-cli -c ProvisionCurrentUser -ttid plant7", denied.Message);
        Assert.Contains("currently unavailable (db down).", unavailable.Message);
        Assert.DoesNotContain("identity error", unavailable.Message);
        // A cause outside the enum's named values falls back to a general "no token issued" text
        // that still names the identity error.
        Assert.Equal("No token for tenant 'plant7' was issued (identity error: e).", TenantTokenMessages.For((TenantTokenDenialCause)99, "plant7", "e"));
    }

    [Fact]
    public void TheTokenStoreKeepsTheLastTokenPerTenant()
    {
        // The second Set uses the same tenant in other letter case, so it replaces the first
        // token, and a Get in upper case finds it.
        var store = new InMemoryTenantTokenStore();
        store.Set("TenantA", new CachedTenantToken("first", DateTime.UtcNow, "f"));
        store.Set("tenanta", new CachedTenantToken("second", DateTime.UtcNow, "f"));

        Assert.Equal("second", store.Get("TENANTA")?.AccessToken);
        Assert.Null(store.Get("TenantB"));
    }
}
