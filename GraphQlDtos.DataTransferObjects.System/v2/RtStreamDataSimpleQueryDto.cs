namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// Simple query to load time series data from the data store.
    /// </summary>
    public class RtStreamDataSimpleQueryDto : RtPersistentQueryDto
    {
        /// <summary>
        /// List of columns to return
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string>? Columns { get; set; }

        /// <summary>
        /// List of runtime ids
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string>? RtIds { get; set; }

        /// <summary>
        /// Utc FROM (inclusive)
        /// </summary>
        public global::System.DateTime? From { get; set; }

        /// <summary>
        /// Utc TO (inclusive)
        /// </summary>
        public global::System.DateTime? To { get; set; }

        /// <summary>
        /// Optional limit.
        /// </summary>
        public long? Limit { get; set; }

        /// <summary>
        /// List of Sortings rules to apply ordered by SortIndex
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtSortOrderItemRecordDto>? Sorting { get; set; }

        /// <summary>
        /// List of filter rules to apply
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtFieldFilterRecordDto>? FieldFilter { get; set; }
    }
}
