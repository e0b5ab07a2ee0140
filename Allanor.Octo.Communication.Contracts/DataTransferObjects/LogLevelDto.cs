namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Log level of a logger.
/// </summary>
public enum LogLevelDto
{
}
