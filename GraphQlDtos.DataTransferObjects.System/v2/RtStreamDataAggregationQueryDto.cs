namespace GraphQlDtos.DataTransferObjects.System.v2
{
    /// <summary>
    /// Query supplying time series data from the data store with aggregation
    /// </summary>
    public class RtStreamDataAggregationQueryDto : RtPersistentQueryDto
    {
        /// <summary>
        /// List of columns with aggregation functions
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtAggregationQueryColumnRecordDto>? Columns { get; set; }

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
        /// Optional limit
        /// </summary>
        public long? Limit { get; set; }

        /// <summary>
        /// List of filter rules to apply
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<RtFieldFilterRecordDto>? FieldFilter { get; set; }
    }
}
