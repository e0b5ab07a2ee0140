/*
 * Declares reporting client calls that enable or disable reporting for a tenant and set a logger's
 * minimum and maximum levels.
 */
using Allanor.Octo.Communication.Contracts.DataTransferObjects;

namespace Allanor.Octo.Sdk.ServiceClient.ReportingServices;

public interface IReportingServicesClient : IServiceClient
{
  Task EnableAsync(string tenantId);
  
  Task DisableAsync(string tenantId);

  Task ReconfigureLogLevelAsync(string loggerName, LogLevelDto minLogLevel, LogLevelDto maxLogLevel);
}
