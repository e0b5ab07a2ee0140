namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.StreamData;

/// <summary>A rollup archive built on a raw archive.</summary>
public sealed record RollupArchiveInfoDto;

/// <summary>Bucket coverage of an archive.</summary>
public sealed record ArchiveCoverageDto;

/// <summary>A recompute job of a rollup archive.</summary>
public sealed record RollupRecomputeJobInfoDto;

/// <summary>A rollup-repair request with its progress and result.</summary>
public sealed record RollupRepairRequestDto;

/// <summary>Result of a write of stream data.</summary>
public sealed record StreamDataWriteResultDto;

/// <summary>A point of a time-range archive.</summary>
public sealed record TimeRangePointDto;

/// <summary>A point of a raw archive.</summary>
public sealed record RawPointDto;

/// <summary>One finding of a rollup consistency check.</summary>
public sealed record RollupConsistencyFindingDto;
