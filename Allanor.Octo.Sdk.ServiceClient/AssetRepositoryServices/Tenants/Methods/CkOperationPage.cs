/*
 * Bundles a count with a list of operation snapshots for paged listing.
 */
namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

public sealed record CkOperationPage(long TotalCount, IReadOnlyList<CkOperation> Items);
