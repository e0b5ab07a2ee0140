using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Allanor.Octo.Sdk.ServiceClient.Authentication;
using Allanor.Octo.Sdk.ServiceClient.Exceptions;
using GraphQL;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;

/// <summary>
/// Sends GraphQL requests to the endpoint of one tenant, <c>{EndpointUri}/tenants/{TenantId}/GraphQL</c>.
/// </summary>
public class TenantClient : ITenantClient
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    /// <param name="options">The endpoint and the tenant.</param>
    /// <param name="accessToken">The token sent as bearer token when one is set.</param>
    /// <param name="handler">The HTTP handler; the default one when <c>null</c>.</param>
    public TenantClient(TenantClientOptions options, IServiceClientAccessToken accessToken, HttpMessageHandler? handler = null)
    {
        Options = options ?? throw new ArgumentNullException(nameof(options));
        AccessToken = accessToken ?? throw new ArgumentNullException(nameof(accessToken));
        ArgumentException.ThrowIfNullOrWhiteSpace(options.TenantId);
        var endpoint = options.EndpointUri ?? throw new ArgumentException("The endpoint address is not set.", nameof(options));
        ServiceUri = new Uri($"{endpoint.AbsoluteUri.TrimEnd('/')}/tenants/{Uri.EscapeDataString(options.TenantId)}/GraphQL");
        HttpClient = new HttpClient(handler ?? new HttpClientHandler()) { Timeout = options.HttpClientTimeout };
    }

    public TenantClientOptions Options { get; }

    public HttpClient HttpClient { get; }

    public IServiceClientAccessToken AccessToken { get; }

    public Uri ServiceUri { get; }

    /// <summary>Returns the first object under <c>data</c> that holds <c>items</c>; an empty container when there is none.</summary>
    public async Task<QlItemsContainer<TDto>> SendQueryAsync<TDto>(GraphQLRequest query)
        where TDto : class
    {
        using var response = await SendAsync(query);
        return response.RootElement.TryGetProperty("data", out var data) && FindItemsContainer(data) is { } container
            ? container.Deserialize<QlItemsContainer<TDto>>(JsonOptions)!
            : new QlItemsContainer<TDto>();
    }

    /// <summary>Returns the value of the mutation field; the first item when it is a list.</summary>
    public async Task<TDto> SendMutationAsync<TDto>(GraphQLRequest query)
    {
        using var response = await SendAsync(query);
        var value = MutationValue(response.RootElement);
        if (value.ValueKind == JsonValueKind.Array)
        {
            value = value.EnumerateArray().FirstOrDefault();
        }

        return value.ValueKind == JsonValueKind.Undefined ? default! : value.Deserialize<TDto>(JsonOptions)!;
    }

    /// <summary>Returns the value of the mutation field as a list; a single item becomes a list of one.</summary>
    public async Task<IEnumerable<TDto>> SendMutationsAsync<TDto>(GraphQLRequest query)
    {
        using var response = await SendAsync(query);
        var value = MutationValue(response.RootElement);
        return value.ValueKind switch
        {
            JsonValueKind.Array => value.Deserialize<List<TDto>>(JsonOptions)!,
            JsonValueKind.Null or JsonValueKind.Undefined => [],
            _ => [value.Deserialize<TDto>(JsonOptions)!]
        };
    }

    /// <summary>
    /// Posts the request as JSON and returns the parsed response. A token issued for another tenant is not sent.
    /// </summary>
    /// <exception cref="TenantTokenMismatchException">The access token was issued for another tenant.</exception>
    /// <exception cref="ServiceClientResultException">The service answered with an unsuccessful HTTP status.</exception>
    /// <exception cref="QlQueryErrorException">The response carried GraphQL errors.</exception>
    private async Task<JsonDocument> SendAsync(GraphQLRequest query)
    {
        ArgumentNullException.ThrowIfNull(query);
        using var request = new HttpRequestMessage(HttpMethod.Post, ServiceUri)
        {
            Content = JsonContent.Create(query, options: JsonOptions)
        };
        var token = AccessToken.AccessToken;
        if (!string.IsNullOrEmpty(token))
        {
            if (AccessTokenInspector.IsIssuedForOtherTenant(token, Options.TenantId))
            {
                throw new TenantTokenMismatchException(Options.TenantId!);
            }

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        using var answer = await HttpClient.SendAsync(request);
        var body = await answer.Content.ReadAsStringAsync();
        if (!answer.IsSuccessStatusCode)
        {
            throw new ServiceClientResultException(
                $"The GraphQL request to {ServiceUri} failed with {(int)answer.StatusCode} {answer.StatusCode}.",
                answer.StatusCode, null) { ResponseContent = body };
        }

        var document = JsonDocument.Parse(body);
        if (document.RootElement.TryGetProperty("errors", out var errors) && errors.ValueKind == JsonValueKind.Array &&
            errors.GetArrayLength() > 0)
        {
            var graphQlErrors = errors.Deserialize<List<GraphQLError>>(JsonOptions)!;
            document.Dispose();
            throw new QlQueryErrorException(
                $"The GraphQL request failed: {graphQlErrors[0].Message}", graphQlErrors, null);
        }

        return document;
    }

    private static JsonElement? FindItemsContainer(JsonElement element)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        if (element.TryGetProperty("items", out _))
        {
            return element;
        }

        foreach (var property in element.EnumerateObject())
        {
            if (FindItemsContainer(property.Value) is { } container)
            {
                return container;
            }
        }

        return null;
    }

    /// <summary>Descends from <c>data</c> through objects of one property, the field path, to the mutation field's value.</summary>
    private static JsonElement MutationValue(JsonElement root)
    {
        var value = root.TryGetProperty("data", out var data) ? data : default;
        while (value.ValueKind == JsonValueKind.Object &&
               value.EnumerateObject().ToList() is [{ Value.ValueKind: JsonValueKind.Object or JsonValueKind.Array } field])
        {
            value = field.Value;
        }

        return value;
    }
}
