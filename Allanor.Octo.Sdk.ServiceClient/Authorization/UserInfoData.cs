/*
 * Immutable result of a user info lookup: the authenticated flag and the claims, kept as the
 * passed sequence.
 */
using System.Security.Claims;

namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

public class UserInfoData
{
    public UserInfoData(bool isAuthenticated, IEnumerable<Claim> claims)
    {
        IsAuthenticated = isAuthenticated;
        Claims = claims;
    }

    public IEnumerable<Claim> Claims { get; }

    public bool IsAuthenticated { get; }
}
