// Stand-in for GraphQL.GraphQLRequest of the GraphQL client package, which NuGet here does not serve.
namespace GraphQL;

/// <summary>
/// A GraphQL request: the document, its variables and the operation to run.
/// </summary>
public class GraphQLRequest
{
    /// <summary>
    /// Creates a request for the given document.
    /// </summary>
    public GraphQLRequest(string query, object? variables = null, string? operationName = null)
    {
        Query = query;
        Variables = variables;
        OperationName = operationName;
    }

    /// <summary>The GraphQL document.</summary>
    public string Query { get; set; }

    /// <summary>The variables of the document, serialized as a JSON object.</summary>
    public object? Variables { get; set; }

    /// <summary>The name of the operation to run.</summary>
    public string? OperationName { get; set; }
}
