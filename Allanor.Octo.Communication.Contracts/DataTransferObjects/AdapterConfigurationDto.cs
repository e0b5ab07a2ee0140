namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Configuration of an adapter.
/// </summary>
public class AdapterConfigurationDto
{
}
