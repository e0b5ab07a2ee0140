/*
 * Supplies the warning texts for the [Obsolete] attributes on the communication client's REST
 * wrapper methods. Each message names the method-client call that replaces it, then appends one
 * shared suffix. Attribute arguments must be compile-time constants, so every member is a const
 * and the compiler folds the concatenation with Suffix.
 */
namespace Allanor.Octo.Sdk.ServiceClient.CommunicationControllerServices;

/// <summary>
/// Einheitliche Obsolete-Nachrichten fuer REST-Methoden-Wrapper-Endpunkte. Jeder Text nennt
/// die genaue Ersatz-Operation mit Package, Major version-Range und construction-kits.yaml.
/// </summary>
internal static class CommunicationMethodObsoleteMessages
{
    /// <summary>
    /// Shared tail of every message, so editing it changes all warnings at once; the leading space
    /// separates it from the replacement text.
    /// </summary>
    private const string Suffix =
        " generated from System.Communication-[4.19,5.0) (construction-kits.yaml); the REST method keeps working during its REST window. See docs/method-client-migration-guide.md, Communication wave 3 (AB#9052).";

    public const string RotateServiceAccountSecret =
        "Use RtAdapterMethodClient.RotateServiceAccountSecretAsync" + Suffix;
    public const string DeployPipeline =
        "Use RtPipelineMethodClient.DeployAsync" + Suffix;
    public const string ExecutePipeline =
        "Use RtPipelineMethodClient.ExecuteAsync" + Suffix;
    public const string SetPipelineDebugging =
        "Use RtPipelineMethodClient.SetDebuggingAsync" + Suffix;
    /// <summary>
    /// The replacement works on one pipeline at a time, while the REST call takes a request
    /// covering several, so callers migrating must loop.
    /// </summary>
    public const string MovePipelinesToAdapter =
        "Use RtPipelineMethodClient.MoveToAdapterAsync (once per pipeline)" + Suffix;
    public const string DeployTriggers =
        "Use RtPipelineTriggerMethodClient.DeployAllAsync" + Suffix;
    public const string UndeployTriggers =
        "Use RtPipelineTriggerMethodClient.UndeployAllAsync" + Suffix;
    public const string DeployDeploymentSite =
        "Use RtDeploymentSiteMethodClient.DeployAsync" + Suffix;
    public const string UndeployDeploymentSite =
        "Use RtDeploymentSiteMethodClient.UndeployAsync" + Suffix;
    public const string CancelQueuedExecution =
        "Use RtAdapterPoolMethodClient.CancelQueuedExecutionAsync" + Suffix;
    public const string DeployDataFlow =
        "Use RtDataFlowMethodClient.DeployAsync" + Suffix;
    public const string UndeployDataFlow =
        "Use RtDataFlowMethodClient.UndeployAsync" + Suffix;
    /// <summary>
    /// The three workload messages list several clients because the right replacement depends on
    /// which kind of workload the RT-ID refers to.
    /// </summary>
    public const string UpdateWorkloadChartVersion =
        "Use SetChartVersionAsync of the workload's method client (RtAdapterMethodClient, RtAdapterPoolMethodClient or RtApplicationMethodClient)" + Suffix;
    public const string DeployWorkload =
        "Use DeployAsync of the workload's method client (RtAdapterMethodClient, RtAdapterPoolMethodClient or RtApplicationMethodClient)" + Suffix;
    public const string UndeployWorkload =
        "Use UndeployAsync of the workload's method client (RtAdapterMethodClient, RtAdapterPoolMethodClient or RtApplicationMethodClient)" + Suffix;
}
