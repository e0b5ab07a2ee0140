namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// A filter rule on one field.
    /// </summary>
    public class RtFieldFilterRecordDto
    {
    }
}
