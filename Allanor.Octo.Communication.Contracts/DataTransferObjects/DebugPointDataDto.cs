namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Data of one debug point of a pipeline execution.
/// </summary>
public class DebugPointDataDto
{
}
