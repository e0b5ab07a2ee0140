namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// A column with its aggregation function.
    /// </summary>
    public class RtAggregationQueryColumnRecordDto
    {
    }
}
