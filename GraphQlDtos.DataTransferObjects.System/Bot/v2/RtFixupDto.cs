namespace GraphQlDtos.DataTransferObjects.System.Bot.v2
{
    /// <summary>
    /// Database fixup script that runs once per tenant.
    /// Use this for data migrations and cleanup tasks.
    /// </summary>
    public class RtFixupDto : Allanor.Octo.Communication.Contracts.DataTransferObjects.RtEntityDto
    {
        /// <summary>
        /// When false, the fixup is skipped.
        /// </summary>
        public bool? Enabled { get; set; }

        /// <summary>
        /// Display name used for logging and identification in the database.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Execution order. Lower values run first.
        /// </summary>
        public long? Order { get; set; }

        /// <summary>
        /// Script executed by the fixup.
        /// </summary>
        public string? Script { get; set; }

        /// <summary>
        /// True after first successful execution. Prevents re-running.
        /// </summary>
        public bool? IsApplied { get; set; }

        /// <summary>
        /// Date when the fixup was first successfully applied.
        /// </summary>
        public global::System.DateTime? AppliedAt { get; set; }

        /// <summary>
        /// Output from the last execution.
        /// </summary>
        public string? Output { get; set; }

        /// <summary>
        /// Error message if the last execution failed.
        /// </summary>
        public string? Error { get; set; }

        /// <summary>
        /// True if the last execution succeeded.
        /// </summary>
        public bool? IsSuccess { get; set; }
    }
}
