namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Request to move pipelines to another adapter.
/// </summary>
public class MovePipelinesToAdapterRequestDto
{
}
