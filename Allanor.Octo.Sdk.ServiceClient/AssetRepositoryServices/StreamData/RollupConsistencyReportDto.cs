/*
 * Immutable records carry a rollup consistency check result: one report holds per-rollup entries,
 * each with findings and optional not-checked details.
 */
namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.StreamData;

public sealed record RollupConsistencyReportDto(
    bool IsOk,
    DateTime CheckedAtUtc,
    IReadOnlyList<RollupConsistencyEntryDto> Entries,
    bool HasNotChecked = false,
    bool HasBlockingNotChecked = false);

/// <summary>
/// The not-checked fields default to false and null.
/// </summary>
public sealed record RollupConsistencyEntryDto(
    string RollupRtId,
    bool IsOk,
    IReadOnlyList<RollupConsistencyFindingDto> Findings,
    bool IsNotChecked = false,
    RollupNotCheckedDto NotChecked = null,
    bool IsBlockedByNotChecked = false);

/// <summary>
/// Counts as blocking unless the caller passes false.
/// </summary>
public sealed record RollupNotCheckedDto(string Cause, string Reason, bool IsBlocking = true);
