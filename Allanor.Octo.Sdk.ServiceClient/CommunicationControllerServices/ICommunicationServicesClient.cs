using Allanor.Octo.Communication.Contracts.DataTransferObjects;

namespace Allanor.Octo.Sdk.ServiceClient.CommunicationControllerServices;

/// <summary>
/// Client interface for Communication operations.
/// </summary>
public interface ICommunicationServicesClient :IServiceClient
{
    /// <summary>
    /// Enables the communication runtime and all its services for the specified tenant.
    /// </summary>
    /// <param name="tenantId"> The tenant identifier.</param>
    Task EnableAsync(string tenantId);

    /// <summary>
    /// Disables the communication runtime and all its services for the specified tenant.
    /// </summary>
    /// <param name="tenantId">The tenant identifier.</param>
    Task DisableAsync(string tenantId);

    /// <summary>
    /// Reconfigures the log levels for a specific logger in the communication runtime.
    /// </summary>
    /// <param name="loggerName">The name of the logger to reconfigure.</param>
    /// <param name="minLogLevel">The minimum log level to set.</param>
    /// <param name="maxLogLevel">The maximum log level to set.</param>
    Task ReconfigureLogLevelAsync(string loggerName, LogLevelDto minLogLevel, LogLevelDto maxLogLevel);

    /// <summary>
    /// Gets all connected adapters from the communication runtime.
    /// </summary>
    Task<IReadOnlyList<AdapterSummaryDto>> GetAdaptersAsync();

    /// <summary>
    /// Gets the configuration of a specific connected adapter.
    /// </summary>
    /// <param name="adapterRtId">The RT-ID of the adapter.</param>
    Task<AdapterConfigurationDto> GetAdapterConfigurationAsync(string adapterRtId);

    /// <summary>
    /// Gets all nodes exposed by connected adapters.
    /// </summary>
    Task<string> GetAdapterNodesAsync();

    /// <summary>
    /// Gets the pipeline schema for a specific connected adapter.
    /// </summary>
    /// <param name="adapterRtId">The RT-ID of the adapter.</param>
    Task<string> GetPipelineSchemaAsync(string adapterRtId);

    /// <summary>
    /// Rotates the service account secret for a connected adapter.
    /// The new secret is automatically pushed to the adapter via SignalR.
    /// </summary>
    /// <param name="adapterRtId">The RT-ID of the adapter whose secret to rotate.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.RotateServiceAccountSecret)]
    Task<RotateServiceAccountSecretResultDto> RotateServiceAccountSecretAsync(string adapterRtId);

    /// <summary>
    /// Switches service accounts to JWT Bearer impersonation (or reverts the switch) system-wide
    /// and returns a report of the outcome.
    /// </summary>
    /// <param name="apply">True to switch to impersonation, false to revert.</param>
    /// <param name="redeployDataFlows">True to redeploy the affected data flows.</param>
    Task<ServiceAccountImpersonationSwitchReportDto> SwitchServiceAccountsToImpersonationAsync(bool apply, bool redeployDataFlows);

    /// <summary>
    /// Gets the deployment health state of a pipeline adapter by its RT-ID.
    /// Returns health state, deployment phase, and adapter identification.
    /// </summary>
    /// <param name="pipelineRtId">The pipeline's Runtime ID.</param>
    Task<DeploymentResultDto> GetPipelineDeploymentStateAsync(string pipelineRtId);

    /// <summary>
    /// Deploys a pipeline to an adapter.
    /// </summary>
    /// <param name="adapterRtId">The RT-ID of the adapter to deploy to.</param>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    /// <param name="pipelineDefinition">The pipeline definition JSON.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.DeployPipeline)]
    Task DeployPipelineAsync(string adapterRtId, string pipelineRtId, string pipelineDefinition);

    /// <summary>
    /// Executes an already deployed pipeline.
    /// </summary>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    ///<param name="pipelineInput">The input JSON for the pipeline.</param>
    ///<param name="isDryRun">If true, the pipeline will be executed in dry run mode without side effects.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.ExecutePipeline)]
    Task<string> ExecutePipelineAsync(string pipelineRtId, string pipelineInput, bool isDryRun = false);

    /// <summary>
    /// Sets whether debugging is enabled for a pipeline.
    /// </summary>
    /// <param name="pipelineRtId">The pipeline's Runtime ID.</param>
    /// <param name="enabled">True to enable debugging, false to disable.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.SetPipelineDebugging)]
    Task<SetPipelineDebugResultDto> SetPipelineDebuggingAsync(string pipelineRtId, bool enabled);

    /// <summary>
    /// Gets the debugging state for a pipeline.
    /// </summary>
    /// <param name="pipelineRtId">The pipeline's Runtime ID.</param>
    Task<PipelineDebugStateDto> GetPipelineDebuggingAsync(string pipelineRtId);

    /// <summary>
    /// Gets the list of recent executions for a pipeline.
    /// </summary>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    Task<IEnumerable<PipelineExecutionDataDto>> GetPipelineExecutionsAsync(string pipelineRtId);

    /// <summary>
    /// Gets the latest execution for a pipeline.
    /// </summary>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    Task<PipelineExecutionDataDto> GetLatestPipelineExecutionAsync(string pipelineRtId);

    /// <summary>
    /// Gets the debug points for a pipeline execution.
    /// </summary>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    /// <param name="executionId">The execution ID.</param>
    Task<string> GetPipelineExecutionDebugPointsAsync(string pipelineRtId, Guid executionId);

    /// <summary>
    /// Gets the debug point data for a specific node in a pipeline execution.
    /// </summary>
    /// <param name="pipelineRtId">The RT-ID of the pipeline.</param>
    /// <param name="executionId">The execution ID.</param>
    /// <param name="nodeId">The node ID within the pipeline.</param>
    Task<DebugPointDataDto?> GetDebugPointAsync(string pipelineRtId, Guid executionId, string nodeId);

    /// <summary>
    /// Triggers redeployment of all active pipeline triggers to update their inbound push deployments.
    /// </summary>
    [Obsolete(CommunicationMethodObsoleteMessages.DeployTriggers)]
    Task DeployTriggersAsync();

    /// <summary>
    /// Triggers undeployment of all active pipeline triggers across all tenants.
    /// Does not change the state of individual triggers; they will be redeployed on restart or explicit deploy.
    /// </summary>
    [Obsolete(CommunicationMethodObsoleteMessages.UndeployTriggers)]
    Task UndeployTriggersAsync();

    /// <summary>
    /// Gets all deployment sites in the communication runtime.
    /// </summary>
    Task<IReadOnlyList<DeploymentSiteSummaryDto>> GetDeploymentSitesAsync();

    /// <summary>
    /// Triggers redeployment of a specific deployment site, resolving all batches and updating
    /// cron triggers, change/push monitoring, and field runtime state.
    /// </summary>
    /// <param name="deploymentSiteRtId">The RT-ID of the deployment site.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.DeployDeploymentSite)]
    Task DeployDeploymentSiteAsync(string deploymentSiteRtId);

    /// <summary>
    /// Undeploys a deployment site — cancels all background tasks that belong to it.
    /// </summary>
    /// <param name="deploymentSiteRtId">The RT-ID of the deployment site.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.UndeployDeploymentSite)]
    Task UndeployDeploymentSiteAsync(string deploymentSiteRtId);

    /// <summary>
    /// Gets the current queue and running-state view for an adapter pool.
    /// </summary>
    /// <param name="adapterPoolRtId">The adapter pool's Runtime ID.</param>
    Task<IReadOnlyList<AdapterPoolQueueEntryDto>> GetAdapterPoolQueueAsync(string adapterPoolRtId);

    /// <summary>
    /// Cancels a single queued execution on an adapter pool.
    /// </summary>
    /// <param name="adapterPoolRtId">The adapter pool's Runtime ID.</param>
    /// <param name="executionId">The execution ID to cancel.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.CancelQueuedExecution)]
    Task<AdapterPoolQueueCancellationResultDto> CancelQueuedExecutionAsync(string adapterPoolRtId, string executionId);

    /// <summary>
    /// Deploys a data flow and its referenced service account.
    /// If a data flow with the same RT-ID is already running, it is stopped first.
    /// </summary>
    /// <param name="dataFlowRtId">The RT-ID of the data flow to deploy.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.DeployDataFlow)]
    Task DeployDataFlowAsync(string dataFlowRtId);

    /// <summary>
    /// Undeploys a running data flow.
    /// </summary>
    /// <param name="dataFlowRtId">The RT-ID of the data flow to undeploy.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.UndeployDataFlow)]
    Task UndeployDataFlowAsync(string dataFlowRtId);

    /// <summary>
    /// Gets status information about a data flow including running state, time range, metrics, and data points.
    /// </summary>
    /// <param name="dataFlowRtId">The RT-ID of the data flow.</param>
    Task<DataFlowStatusDto> GetDataFlowStatusAsync(string dataFlowRtId);

    /// <summary>
    /// Gets all workloads referencing a specific chart name.
    /// </summary>
    /// <param name="chartName">The chart name to filter by.</param>
    Task<IReadOnlyList<WorkloadSummaryDto>> GetWorkloadsByChartAsync(string chartName);

    /// <summary>
    /// Updates the chart version of a workload. If the workload is deployed, it is re-deployed
    /// into its target runtime.
    /// </summary>
    /// <param name="workloadRtId">The RT-ID of the workload.</param>
    /// <param name="chartVersion">New chart version expression (e.g. "1.0.*").</param>
    [Obsolete(CommunicationMethodObsoleteMessages.UpdateWorkloadChartVersion)]
    Task UpdateWorkloadChartVersionAsync(string workloadRtId, string chartVersion);

    /// <summary>
    /// Deploys a workload plus its associated chart and repository.
    /// </summary>
    /// <param name="workloadRtId">The RT-ID of the workload to deploy.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.DeployWorkload)]
    Task DeployWorkloadAsync(string workloadRtId);

    /// <summary>
    /// Undeploys a deployed workload.
    /// </summary>
    /// <param name="workloadRtId">The RT-ID of the workload to undeploy.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.UndeployWorkload)]
    Task UndeployWorkloadAsync(string workloadRtId);

    /// <summary>
    /// Moves pipelines from one adapter to another by updating PipelineInstance blobs.
    /// </summary>
    /// <param name="request">Target and source adapter RT-IDs plus optional pipeline filter.</param>
    [Obsolete(CommunicationMethodObsoleteMessages.MovePipelinesToAdapter)]
    Task<MovePipelinesToAdapterResponseDto> MovePipelinesToAdapterAsync(MovePipelinesToAdapterRequestDto request);

    /// <summary>
    /// Gets the communication service's lifecycle state.
    /// </summary>
    Task<CommunicationLifecycleDto> GetLifecycleAsync();

    /// <summary>
    /// Sets the communication service's lifecycle state.
    /// </summary>
    /// <param name="lifecycle">The requested lifecycle dto.</param>
    /// <returns>The service's actual lifecycle after applying the request.</returns>
    Task<CommunicationLifecycleDto> SetLifecycleAsync(CommunicationLifecycleDto lifecycle);
}
