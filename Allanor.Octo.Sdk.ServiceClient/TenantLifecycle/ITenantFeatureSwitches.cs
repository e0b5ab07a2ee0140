/*
 * Declares four parameterless asynchronous calls, each turning off one tenant feature.
 */
namespace Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;

public interface ITenantFeatureSwitches
{
  Task DisableAiAsync();

  Task DisableCommunicationAsync();

  Task DisableReportingAsync();

  Task DisableStreamDataAsync();
}
