namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// A sorting rule on one field.
    /// </summary>
    public class RtSortOrderItemRecordDto
    {
    }
}
