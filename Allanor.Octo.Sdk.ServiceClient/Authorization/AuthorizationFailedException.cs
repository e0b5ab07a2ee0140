/*
 * Exception for authorization failures; it has no parameterless constructor, so every instance
 * carries a message.
 */
namespace Allanor.Octo.Sdk.ServiceClient.Authorization;

[Serializable]
public class AuthorizationFailedException : Exception
{
    public AuthorizationFailedException(string message) : base(message)
    {
    }

    public AuthorizationFailedException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Returns an AuthorizationFailedException, typed as Exception, whose message is
    /// "Authentication failed. Response error: " plus the error, wrapping the response exception.
    /// </summary>
    internal static Exception AuthenticationFailed(string responseError, Exception responseException)
    {
        return new AuthorizationFailedException("Authentication failed. Response error: " + responseError,
            responseException);
    }
}
