namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Result of switching pipeline debugging.
/// </summary>
public class SetPipelineDebugResultDto
{
}
