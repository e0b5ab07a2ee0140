namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Result of an authentication check; persist RefreshedAuthenticationData when IsRefreshDone is
/// true.
/// </summary>
public class EnsureAuthenticatedData
{
    /// <summary>
    /// Indicates if the AuthenticationData must be saved (as the reference token has been exchanged).
    /// </summary>
    public bool IsRefreshDone { get; set; }
    
    /// <summary>
    /// Contains the refreshed AuthenticationData, when the refresh token has been exchanged against an access token.
    /// </summary>
    public AuthenticationData? RefreshedAuthenticationData { get; set; }
}
