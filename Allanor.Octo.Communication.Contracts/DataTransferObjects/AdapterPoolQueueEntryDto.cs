namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// One entry of an adapter pool's queue.
/// </summary>
public class AdapterPoolQueueEntryDto
{
}
