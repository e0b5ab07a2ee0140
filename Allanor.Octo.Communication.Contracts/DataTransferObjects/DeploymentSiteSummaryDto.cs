namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Summary of a deployment site.
/// </summary>
public class DeploymentSiteSummaryDto
{
}
