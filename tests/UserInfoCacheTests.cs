/*
 * Tests UserInfoCache, which looks up user info by access token through a MemoryCache in front of
 * an IAuthorizationClient. CountingClient answers by call number and counts the calls, so the
 * tests can tell cache hits from fetches.
 */
using System.Security.Claims;
using Allanor.Octo.Sdk.ServiceClient.Authorization;
using Microsoft.Extensions.Caching.Memory;
using Xunit;

public class UserInfoCacheTests
{
    private sealed class CountingClient(Func<int, UserInfoData?> answer) : IAuthorizationClient
    {
        public int Calls { get; private set; }

        /// <summary>
        /// Introspection is not used by the cache tests.
        /// </summary>
        public Task<bool> IntrospectApiResource(string accessToken, string apiName, string apiSecret) => throw new NotSupportedException();

        /// <summary>
        /// answer may return null, which is passed through as is.
        /// </summary>
        public Task<UserInfoData> GetUserInfoAsync(string accessToken) => Task.FromResult(answer(++Calls)!);
    }

    [Fact]
    public async Task TheSecondCallIsServedFromTheCache()
    {
        var client = new CountingClient(_ => new UserInfoData(true, [new Claim("sub", "u1")]));
        var cache = new UserInfoCache(new MemoryCache(new MemoryCacheOptions()), client);

        var first = await cache.GetUserInfoAsync("token-1");
        var second = await cache.GetUserInfoAsync("token-1");
        await cache.GetUserInfoAsync("token-2");

        // The repeated token returns the same instance without a call; a different token causes
        // the second call.
        Assert.Same(first, second);
        Assert.Equal(2, client.Calls);
    }

    [Fact]
    public async Task ACachedNullIsFetchedAgain()
    {
        // The first call returns null and the second a non-null answer.
        var client = new CountingClient(call => call == 1 ? null : new UserInfoData(false, []));
        var cache = new UserInfoCache(new MemoryCache(new MemoryCacheOptions()), client);

        Assert.Null(await cache.GetUserInfoAsync("token-1"));
        Assert.False((await cache.GetUserInfoAsync("token-1")).IsAuthenticated);
        // A null answer does not serve the next lookup for the same token; it is fetched again.
        Assert.Equal(2, client.Calls);
    }
}
