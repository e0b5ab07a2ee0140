using GraphQL;

namespace Allanor.Octo.Sdk.ServiceClient.Exceptions;

/// <summary>
/// A GraphQL response carried errors.
/// </summary>
[Serializable]
public class QlQueryErrorException : ServiceClientException
{
    public QlQueryErrorException(string message, IReadOnlyList<GraphQLError>? errors, Exception? innerException)
        : base(message, innerException)
    {
        Errors = errors;
    }

    /// <summary>The errors of the response; <c>null</c> when the failure did not come with any.</summary>
    public IReadOnlyList<GraphQLError>? Errors { get; }
}
