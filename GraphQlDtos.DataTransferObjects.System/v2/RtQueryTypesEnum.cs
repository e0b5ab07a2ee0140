namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// Query types
    /// </summary>
    public enum RtQueryTypesEnum
    {
    }
}
