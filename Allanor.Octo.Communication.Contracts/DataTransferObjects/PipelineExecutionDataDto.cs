namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Data of one pipeline execution.
/// </summary>
public class PipelineExecutionDataDto
{
}
