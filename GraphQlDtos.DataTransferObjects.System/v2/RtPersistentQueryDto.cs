namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// Base of the stored stream data queries
    /// </summary>
    public class RtPersistentQueryDto : Allanor.Octo.Communication.Contracts.DataTransferObjects.RtEntityDto
    {
    }
}
