namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

/// <summary>
/// Cache for user information.
/// </summary>
public interface IUserInfoCache
{
    /// <summary>
    /// Gets the user information for an access token.
    /// </summary>
    /// <param name="accessToken">The access token.</param>
    Task<UserInfoData> GetUserInfoAsync(string accessToken);
}
