namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Debugging state of a pipeline.
/// </summary>
public class PipelineDebugStateDto
{
}
