using GraphQL;
using Allanor.Octo.Sdk.ServiceClient.Exceptions;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>A method invocation failed with an error that the method does not declare.</summary>
[Serializable]
public class CkMethodCallException : QlQueryErrorException
{
    public CkMethodCallException(string? methodId, CkMethodError error, IReadOnlyList<GraphQLError>? errors, Exception? inner)
        : base($"The method {methodId} failed: {error.Code}", errors, inner)
    {
        MethodId = methodId;
        Error = error;
    }

    /// <summary>The method that failed, when known.</summary>
    public string? MethodId { get; }

    /// <summary>The error of the invocation.</summary>
    public CkMethodError Error { get; }
}
