/*
 * Plain mutable holder of an access token, refresh token and expiry time.
 */
namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

public class AuthenticationData
{
    public string? AccessToken { get; set; }

    public string? RefreshToken { get; set; }

    public DateTime ExpiresAt { get; set; }
}
