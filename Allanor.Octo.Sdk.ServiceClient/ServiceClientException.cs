namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Base of the exceptions that the service clients throw.
/// </summary>
[Serializable]
public class ServiceClientException : Exception
{
    public ServiceClientException(string message) : base(message)
    {
    }

    public ServiceClientException(string message, Exception? innerException) : base(message, innerException)
    {
    }
}
