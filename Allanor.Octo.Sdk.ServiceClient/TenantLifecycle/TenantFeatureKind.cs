/*
 * Lists four tenant features, numbered zero to three in declaration order.
 */
namespace Allanor.Octo.Sdk.ServiceClient.TenantLifecycle;

public enum TenantFeatureKind
{
  AiServices,
  Communication,
  Reporting,
  StreamData
}
