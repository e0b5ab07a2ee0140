namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Result of cancelling a queued execution.
/// </summary>
public class AdapterPoolQueueCancellationResultDto
{
}
