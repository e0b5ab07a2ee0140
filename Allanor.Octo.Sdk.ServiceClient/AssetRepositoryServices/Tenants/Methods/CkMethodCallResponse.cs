namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Base of the generated result unions of a method invocation.
/// </summary>
public abstract class CkMethodCallResponse
{
}
