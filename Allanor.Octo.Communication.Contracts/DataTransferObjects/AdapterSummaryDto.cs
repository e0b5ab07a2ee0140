namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Summary of an adapter.
/// </summary>
public class AdapterSummaryDto
{
}
