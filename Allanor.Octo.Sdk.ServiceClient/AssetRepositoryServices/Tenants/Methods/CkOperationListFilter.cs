using System.Text.Json;
using System.Text.Json.Serialization;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Filter for <see cref="CkOperationsClient.ListOperationsAsync"/> — OPENMES-7389 server-side paging/filtering. A null member
/// leaves that dimension unfiltered; <see cref="AllOwners"/> only takes effect for callers carrying
/// <c>EntryRepository.Full</c> (request-scoped escalation — the kernel normalizes non-qualified callers back to their own
/// owner id, so the flag is never a wire parameter).
/// </summary>
public sealed class CkOperationListFilter
{
    /// <summary>
    /// Members are init-only, so a filter is fixed once built. Reading the next page means building
    /// a new filter with the next Skip.
    /// </summary>
    public string? MethodId { get; init; }

    public CkOperationState? State { get; init; }

    public DateTime? Since { get; init; }

    public bool AllOwners { get; init; }

    /// <summary>Rows to skip for offset paging (OPENMES-7389); null (or non-positive) starts at the beginning.</summary>
    public int? Skip { get; init; }

    /// <summary>Maximum rows of the page (OPENMES-7389); null or non-positive means the server default (100).</summary>
    public int? Take { get; init; }
}
