namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Report of switching service accounts to impersonation.
/// </summary>
public class ServiceAccountImpersonationSwitchReportDto
{
}
