namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.StreamData;

/// <summary>
/// Origin of stream data.
/// </summary>
public enum StreamDataOrigin
{
    /// <summary>Data produced automatically.</summary>
    Automated = 0,

    /// <summary>Data entered manually.</summary>
    Manual = 1,
}
