namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Deployment state of a pipeline.
/// </summary>
public class DeploymentResultDto
{
}
