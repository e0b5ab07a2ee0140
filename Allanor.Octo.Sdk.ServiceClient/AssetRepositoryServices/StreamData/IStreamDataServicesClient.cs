namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.StreamData;

/// <summary>
/// Obsolete messages for the stream-data archive REST operations that are superseded by generated method clients.
/// </summary>
internal static class StreamDataMethodObsoleteMessages
{
    /// <summary>
    /// Every public message ends with this fragment. It starts with a space so it can follow either
    /// a bare method name or ArchiveClients. All pieces here must stay compile-time constants,
    /// because the messages are passed to [Obsolete] on IStreamDataServicesClient and attribute
    /// arguments must be constant. A non-constant piece would stop those declarations from
    /// compiling.
    /// </summary>
    private const string Suffix = " generated from System.StreamData-[1.30,2.0) (construction-kits.yaml); the REST method keeps working during its REST window. See docs/method-client-migration-guide.md, Stream-data archives (AB#9059).";
    /// <summary>
    /// Opens with a space and closes on the parenthesis, so that Suffix's own leading space
    /// separates it from the rest. Use it only for replacements that exist on each archive kind's
    /// method client.
    /// </summary>
    private const string ArchiveClients = " of the archive's method client (RtRawArchiveMethodClient, RtTimeRangeArchiveMethodClient or RtRollupArchiveMethodClient)";
    /// <summary>
    /// Begins and ends with a comma so it fits between a method name and the leading space of
    /// Suffix. Only the recompute and backfill messages use it. Their obsolete methods return
    /// RollupRecomputeJobInfoDto, while the text points to waiting on a returned handle instead.
    /// </summary>
    private const string OperationWait = ", then CkOperationsClient.WaitForOperationAsync with the returned handle,";

    /// <summary>
    /// Assembles to "Use ActivateAsync of the archive's method client (RtRawArchiveMethodClient,
    /// RtTimeRangeArchiveMethodClient or RtRollupArchiveMethodClient) generated from ...". Sharing
    /// the fragments keeps the wording of all archive messages the same. The attributes pass only
    /// the message, so callers get a warning, not an error.
    /// </summary>
    public const string ActivateArchive = "Use ActivateAsync" + ArchiveClients + Suffix;
    public const string DisableArchive = "Use DisableAsync" + ArchiveClients + Suffix;
    public const string EnableArchive = "Use EnableAsync" + ArchiveClients + Suffix;
    public const string RetryArchiveActivation = "Use RetryActivationAsync" + ArchiveClients + Suffix;
    public const string DeleteArchive = "Use DeleteArchiveAsync" + ArchiveClients + Suffix;
    /// <summary>
    /// The freeze, unfreeze and rewind messages name RtRollupArchiveMethodClient directly instead
    /// of using ArchiveClients, because the obsolete methods take a rollup archive RT ID.
    /// </summary>
    public const string FreezeRollupArchive = "Use RtRollupArchiveMethodClient.FreezeAsync" + Suffix;
    public const string UnfreezeRollupArchive = "Use RtRollupArchiveMethodClient.UnfreezeAsync" + Suffix;
    public const string RewindRollupWatermark = "Use RtRollupArchiveMethodClient.RewindWatermarkAsync" + Suffix;
    /// <summary>
    /// Assembles to "Use RtRollupArchiveMethodClient.Recompute2Async, then
    /// CkOperationsClient.WaitForOperationAsync with the returned handle, generated from ...", with
    /// the rest of Suffix following.
    /// </summary>
    public const string RecomputeArchive = "Use RtRollupArchiveMethodClient.Recompute2Async" + OperationWait + Suffix;
    /// <summary>
    /// Like RecomputeArchive, this is one of the two messages that include OperationWait. A new
    /// message whose replacement returns an operation handle should follow the same pattern.
    /// </summary>
    public const string BackfillRollupFromSource = "Use RtRollupArchiveMethodClient.BackfillFromSource2Async" + OperationWait + Suffix;
    /// <summary>
    /// The message names the replacement method, which can differ from the obsolete member:
    /// AddArchiveColumnAsync maps to AddColumnAsync, and RetryArchiveActivationAsync maps to
    /// RetryActivationAsync.
    /// </summary>
    public const string AddArchiveColumn = "Use AddColumnAsync" + ArchiveClients + Suffix;
    public const string AddComputedColumn = "Use AddComputedColumnAsync" + ArchiveClients + Suffix;
    public const string RemoveComputedColumn = "Use RemoveComputedColumnAsync" + ArchiveClients + Suffix;
    public const string UpdateComputedColumnFormula = "Use UpdateComputedColumnFormulaAsync" + ArchiveClients + Suffix;
    public const string RetryComputedColumnBackfill = "Use RetryComputedColumnBackfillAsync" + ArchiveClients + Suffix;
}

/// <summary>
/// Client interface for Stream Data Service operations.
/// Stream data services provide access to raw and rollup archives for time-series data.
/// </summary>
public interface IStreamDataServicesClient : IServiceClient
{
    #region Tenant Operations

    /// <summary>
    /// Enables stream data service for a tenant.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    Task EnableAsync(string tenantId);

    /// <summary>
    /// Disables stream data service for a tenant.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    Task DisableAsync(string tenantId);

    #endregion

    #region Archive Lifecycle

    /// <summary>
    /// Activates an archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.ActivateArchive)]
    Task ActivateArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Disables an archive (soft-delete, recoverable).
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.DisableArchive)]
    Task DisableArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Re-enables a disabled archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.EnableArchive)]
    Task EnableArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Retries activation of an archive stuck in the Error state.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The error-state archive's RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.RetryArchiveActivation)]
    Task RetryArchiveActivationAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Deletes an archive (irreversible).
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.DeleteArchive)]
    Task DeleteArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Freezes a rollup archive until the given instant.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtId">The rollup archive RT ID.</param>
    /// <param name="until">The instant the freeze ends.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.FreezeRollupArchive)]
    Task FreezeRollupArchiveAsync(string tenantId, string rollupRtId, DateTime until);

    /// <summary>
    /// Unfreezes a rollup archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtId">The rollup archive RT ID.</param>
    /// <param name="acceptGaps">Whether to tolerate missed buckets.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.UnfreezeRollupArchive)]
    Task UnfreezeRollupArchiveAsync(string tenantId, string rollupRtId, bool acceptGaps = false);

    /// <summary>
    /// Rewinds a rollup archive's watermark so it recomputes from toBucketEnd onward.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtId">The rollup archive RT ID.</param>
    /// <param name="toBucketEnd">The bucket-end time to rewind to.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.RewindRollupWatermark)]
    Task RewindRollupWatermarkAsync(string tenantId, string rollupRtId, DateTime toBucketEnd);

    #endregion

    #region Archive Queries

    /// <summary>
    /// Lists the rollup archives built on a raw archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The raw archive RT ID.</param>
    Task<IReadOnlyList<RollupArchiveInfoDto>> ListRollupsForArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Gets bucket coverage for an archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    Task<IReadOnlyList<ArchiveCoverageDto>> GetArchiveCoverageAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Recomputes a rollup in <c>[from,to)</c>, optionally limited to one RT element via <paramref name="rtIdScope"/>.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtId">The rollup archive RT ID.</param>
    /// <param name="from">Start time of the recompute window.</param>
    /// <param name="to">End time of the recompute window.</param>
    /// <param name="rtIdScope">Optional RT element scope.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.RecomputeArchive)]
    Task<RollupRecomputeJobInfoDto> RecomputeArchiveAsync(string tenantId, string rollupRtId, DateTime from, DateTime to, string? rtIdScope = null);

    /// <summary>
    /// Backfills a rollup from its source raw archive's existing data.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtId">The rollup archive RT ID.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.BackfillRollupFromSource)]
    Task<RollupRecomputeJobInfoDto> BackfillRollupFromSourceAsync(string tenantId, string rollupRtId);

    /// <summary>
    /// Lists recompute jobs for an archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    Task<IReadOnlyList<RollupRecomputeJobInfoDto>> ListRecomputeJobsForArchiveAsync(string tenantId, string archiveRtId);

    /// <summary>
    /// Validates the data consistency of rollup archives by comparing against raw archive data.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtIds">Specific rollup RT IDs to validate. If null, validates all rollups in the tenant.</param>
    Task<RollupConsistencyReportDto> ValidateRollupsAsync(
        string tenantId,
        IReadOnlyCollection<string>? rollupRtIds = null);

    /// <summary>
    /// Plans a repair of rollups: reports what would be repaired without writing anything.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtIds">Specific rollup RT IDs to plan.</param>
    Task<RollupRepairReportDto> PlanRollupRepairAsync(
        string tenantId,
        IReadOnlyCollection<string>? rollupRtIds = null);

    /// <summary>
    /// Enqueues a repair of rollups. Poll progress and result via <see cref="GetRollupRepairRequestAsync"/>.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="rollupRtIds">Specific rollup RT IDs to repair.</param>
    Task<RollupRepairRequestDto> EnqueueRollupRepairAsync(
        string tenantId,
        IReadOnlyCollection<string>? rollupRtIds = null);

    /// <summary>
    /// Gets one rollup-repair request's progress and result.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="requestId">The repair request ID.</param>
    Task<RollupRepairRequestDto> GetRollupRepairRequestAsync(string tenantId, string requestId);

    #endregion

    #region DDL Operations

    /// <summary>
    /// Adds a computed column to an archive (DDL operation).
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    /// <param name="name">The computed column name.</param>
    /// <param name="formula">The computation formula.</param>
    /// <param name="resultType">The result data type.</param>
    /// <param name="indexed">Whether to create an index on the column.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.AddComputedColumn)]
    Task AddComputedColumnAsync(string tenantId, string archiveRtId, string name, string formula, string resultType, bool indexed = true);

    /// <summary>
    /// Adds a regular column to an archive (DDL operation).
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    /// <param name="path">The column path.</param>
    /// <param name="indexed">Whether to create an index on the column.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.AddArchiveColumn)]
    Task AddArchiveColumnAsync(string tenantId, string archiveRtId, string path, bool indexed = false);

    /// <summary>
    /// Removes a computed column from an archive (DDL operation).
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    /// <param name="name">The computed column name.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.RemoveComputedColumn)]
    Task RemoveComputedColumnAsync(string tenantId, string archiveRtId, string name);

    /// <summary>
    /// Updates the formula expression on a computed column.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    /// <param name="name">The computed column name.</param>
    /// <param name="formula">The new computation formula.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.UpdateComputedColumnFormula)]
    Task UpdateComputedColumnFormulaAsync(string tenantId, string archiveRtId, string name, string formula);

    /// <summary>
    /// Manually enqueues a backfill for a computed column to populate historical rows from source rows.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The archive RT ID.</param>
    /// <param name="name">The computed column name.</param>
    [Obsolete(StreamDataMethodObsoleteMessages.RetryComputedColumnBackfill)]
    Task<RollupRecomputeJobInfoDto> RetryComputedColumnBackfillAsync(string tenantId, string archiveRtId, string name);

    #endregion

    #region Data Access

    /// <summary>
    /// Inserts time-range points into a time-range archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The time-range archive RT ID.</param>
    /// <param name="points">Time-range points to insert.</param>
    Task<StreamDataWriteResultDto> InsertTimeRangeAsync(string tenantId, string archiveRtId, IReadOnlyCollection<TimeRangePointDto> points);

    /// <summary>
    /// Inserts raw points into a raw archive.
    /// </summary>
    /// <param name="tenantId">The tenant ID.</param>
    /// <param name="archiveRtId">The raw archive RT ID.</param>
    /// <param name="points">The data points.</param>
    Task<StreamDataWriteResultDto> InsertAsync(string tenantId, string archiveRtId, IReadOnlyCollection<RawPointDto> points);

    #endregion
}
