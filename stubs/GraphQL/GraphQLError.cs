// Stand-in for GraphQL.GraphQLError of the GraphQL client package, which NuGet here does not serve.
namespace GraphQL;

/// <summary>
/// One entry of the errors list of a GraphQL response.
/// </summary>
public class GraphQLError
{
    /// <summary>The error message.</summary>
    public string? Message { get; set; }

    /// <summary>The extensions of the error, such as a code and its parameters.</summary>
    public Dictionary<string, object?>? Extensions { get; set; }
}
