namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Status of a data flow.
/// </summary>
public class DataFlowStatusDto
{
}
