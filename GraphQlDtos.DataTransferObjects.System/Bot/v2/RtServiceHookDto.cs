/*
 * Data carrier for a service hook entity, holding an Enabled flag, a CK type id with field
 * filters, and the base URI, action and API key strings.
 */
namespace GraphQlDtos.DataTransferObjects.System.Bot.v2
{
    /// <summary>
    /// Database entry for a Service Hook
    /// </summary>
    public class RtServiceHookDto : Allanor.Octo.Communication.Contracts.DataTransferObjects.RtEntityDto
    {
        public bool? Enabled { get; set; }
        public string? QueryCkTypeId { get; set; }
        /// <summary>
        /// Uses the same filter record type as the FieldFilter lists on the query DTOs.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<GraphQlDtos.DataTransferObjects.System.v2.RtFieldFilterRecordDto>? FieldFilter { get; set; }
        public string? Name { get; set; }
        public string? ServiceHookBaseUri { get; set; }
        public string? ServiceHookAction { get; set; }
        public string? ServiceHookApiKey { get; set; }
    }
}
