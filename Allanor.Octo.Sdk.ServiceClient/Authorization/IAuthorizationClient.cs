namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

/// <summary>
/// Client interface for authorization operations.
/// </summary>
public interface IAuthorizationClient
{
    /// <summary>
    /// Introspects an access token for an API resource.
    /// </summary>
    /// <param name="accessToken">The access token to introspect.</param>
    /// <param name="apiName">The name of the API resource.</param>
    /// <param name="apiSecret">The secret of the API resource.</param>
    Task<bool> IntrospectApiResource(string accessToken, string apiName, string apiSecret);

    /// <summary>
    /// Gets the user information for an access token.
    /// </summary>
    /// <param name="accessToken">The access token.</param>
    Task<UserInfoData> GetUserInfoAsync(string accessToken);
}
