namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// State of a construction kit operation.
/// </summary>
public enum CkOperationState
{
    /// <summary>The state is unknown.</summary>
    Unknown = 0,

    /// <summary>The operation was accepted.</summary>
    Accepted = 1,

    /// <summary>The operation is running.</summary>
    Running = 2,

    /// <summary>The operation succeeded.</summary>
    Succeeded = 3,

    /// <summary>The operation failed.</summary>
    Failed = 4,
}
