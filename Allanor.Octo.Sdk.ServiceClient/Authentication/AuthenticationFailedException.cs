/*
 * Exception for failed authentication, with the three usual constructors and an internal factory
 * for a failed authentication request.
 */
namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

[Serializable]
public class AuthenticationFailedException : Exception
{
    public AuthenticationFailedException()
    {
    }

    public AuthenticationFailedException(string message) : base(message)
    {
    }

    public AuthenticationFailedException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Prefixes the response error text to the message and keeps the response exception as the
    /// inner exception.
    /// </summary>
    internal static Exception RequestFailed(string responseError, Exception responseException)
    {
        return new AuthenticationFailedException("Authentication request failed with message: " + responseError,
            responseException);
    }
}
