namespace GraphQlDtos.DataTransferObjects.System.Bot.v2
{
    /// <summary>
    /// Stores an AutoComplete configuration for a given Named Aggregate
    /// </summary>
    public class RtAttributeAggregateConfigurationDto : Allanor.Octo.Communication.Contracts.DataTransferObjects.RtEntityDto
    {
        /// <summary>
        /// Indicates if autocompletion is enabled for the entity
        /// </summary>
        public bool? IsAutoCompleteEnabled { get; set; }

        /// <summary>
        /// Filter which gets appended to all autocomplete queries
        /// </summary>
        public string? AutoCompleteFilter { get; set; }

        /// <summary>
        /// Maximum results for AutoComplete Queries
        /// </summary>
        public long? AutoCompleteLimit { get; set; }
    }
}
