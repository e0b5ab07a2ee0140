namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Lifecycle of the communication services.
/// </summary>
public class CommunicationLifecycleDto
{
}
