/*
 * Caches user info per access token in an IMemoryCache: a hit returns the stored UserInfoData,
 * while a miss asks the authorization client and stores its answer for five minutes.
 */
using Microsoft.Extensions.Caching.Memory;

namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

public class UserInfoCache : IUserInfoCache
{
    private const int CacheDurationMinutes = 5;

    private readonly IMemoryCache _cache;
    private readonly IAuthorizationClient _authorizationClient;

    public UserInfoCache(IMemoryCache cache, IAuthorizationClient authorizationClient)
    {
        _cache = cache;
        _authorizationClient = authorizationClient;
    }

    public async Task<UserInfoData> GetUserInfoAsync(string accessToken)
    {
        // The token string itself is the key, so different tokens of one user are cached
        // separately; a stored null counts as a miss.
        if (_cache.TryGetValue(accessToken, out UserInfoData? userInfo) && userInfo != null)
        {
            return userInfo;
        }

        userInfo = await _authorizationClient.GetUserInfoAsync(accessToken);
        // Concurrent misses for one token each call the client, and the last write wins.
        _cache.Set(accessToken, userInfo, CacheDuration);

        return userInfo;
    }

    private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(CacheDurationMinutes);
}
