namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// A text search filter.
    /// </summary>
    public class RtTextSearchFilterRecordDto
    {
    }
}
