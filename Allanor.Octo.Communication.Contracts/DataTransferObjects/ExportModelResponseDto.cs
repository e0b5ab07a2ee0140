namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// The export model response dto
/// </summary>
public class ExportModelResponseDto
{
  /// <summary>
  /// Initializes a new instance of the <see cref="ExportModelResponseDto"/> class.
  /// </summary>
  public ExportModelResponseDto(string jobId)
  {
    // The job id is stored as given, without any check, so a null or empty id passes through
    // unchanged.
    JobId = jobId;
  }

  /// <summary>
  /// The job id of export model job.
  /// </summary>
  public string JobId { get; set; }
}
