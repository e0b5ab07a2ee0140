namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.StreamData;

/// <summary>
/// What a (possibly dry-run) repair pass would do / has done for one rollup.
/// </summary>
public sealed record RollupRepairActionDto(
    string RollupRtId,
    string Kind,
    string Description,
    string Status,
    DateTime? RangeFromUtc,
    DateTime? RangeToUtc,
    long? Generation,
    string Error);

/// <summary>
/// Before and After are full consistency reports around the pass; DryRun tells whether Actions were
/// only planned or performed.
/// </summary>
public sealed record RollupRepairReportDto(
    bool DryRun,
    bool IsOk,
    RollupConsistencyReportDto Before,
    IReadOnlyList<RollupRepairActionDto> Actions,
    RollupConsistencyReportDto After,
    string FailedStep);
