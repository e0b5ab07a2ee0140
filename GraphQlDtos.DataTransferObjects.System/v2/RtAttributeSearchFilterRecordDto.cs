namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// An attribute search filter.
    /// </summary>
    public class RtAttributeSearchFilterRecordDto
    {
    }
}
