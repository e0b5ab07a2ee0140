using System.Net.Http;
using GraphQL;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;

/// <summary>
/// Generic client interface for sending GraphQL requests to a specific tenant.
/// </summary>
public interface ITenantClient : IServiceClient
{
    /// <summary>
    /// Gets the client options.
    /// </summary>
    TenantClientOptions Options { get; }

    /// <summary>
    /// Gets the underlying HttpClient for REST API calls.
    /// </summary>
    HttpClient HttpClient { get; }

    /// <summary>
    /// Sends a GraphQL query and returns the response items container.
    /// </summary>
    Task<QlItemsContainer<TDto>> SendQueryAsync<TDto>(GraphQLRequest query)
        where TDto : class;

    /// <summary>
    /// Sends a GraphQL mutation and returns a single result.
    /// </summary>
    Task<TDto> SendMutationAsync<TDto>(GraphQLRequest query);

    /// <summary>
    /// Sends a GraphQL mutation and returns multiple results.
    /// </summary>
    Task<IEnumerable<TDto>> SendMutationsAsync<TDto>(GraphQLRequest query);
}
