namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// Generic information for Queries
    /// </summary>
    public class RtQueryDto : Allanor.Octo.Communication.Contracts.DataTransferObjects.RtEntityDto
    {
        /// <summary>
        /// Identifies the CK type to query
        /// </summary>
        public string? QueryCkTypeId { get; set; }

        /// <summary>
        /// Query type
        /// </summary>
        public RtQueryTypesEnum? QueryType { get; set; }
        
        /// <summary>
        /// List of queried CkColumns
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string>? Columns { get; set; }

        /// <summary>
        /// List of Sortings rules to apply ordered by SortIndex
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtSortOrderItemRecordDto>? Sorting { get; set; }

        /// <summary>
        /// List of filter rules to apply
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtFieldFilterRecordDto>? FieldFilter { get; set; }

        /// <summary>
        /// Text search filter to apply
        /// </summary>
        public RtTextSearchFilterRecordDto? TextSearchFilter { get; set; }

        /// <summary>
        /// Attribute search filter to apply
        /// </summary>
        public RtAttributeSearchFilterRecordDto? AttributeSearchFilter { get; set; }

        /// <summary>
        /// Name of the query
        /// </summary>
        public string? Name { get; set; }
    }
}
