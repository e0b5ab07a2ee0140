namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Base of the runtime entities.
/// </summary>
public class RtEntityDto
{
}
