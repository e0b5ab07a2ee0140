namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Response of moving pipelines to another adapter.
/// </summary>
public class MovePipelinesToAdapterResponseDto
{
}
