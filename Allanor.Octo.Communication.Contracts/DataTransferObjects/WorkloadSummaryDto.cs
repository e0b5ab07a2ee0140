namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Summary of a workload.
/// </summary>
public class WorkloadSummaryDto
{
}
