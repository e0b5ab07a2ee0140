namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;

/// <summary>
/// The items of a GraphQL list field and their total count.
/// </summary>
public class QlItemsContainer<TDto>
{
    /// <summary>The items of this page.</summary>
    public IEnumerable<TDto>? Items { get; set; }

    /// <summary>The number of all matching items, independent of paging, when the server sent it.</summary>
    public long? TotalCount { get; set; }
}
