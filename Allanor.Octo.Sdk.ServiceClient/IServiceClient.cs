using System;

namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Definition of the base service client.
/// </summary>
public interface IServiceClient
{
    /// <summary>
    /// Returns the access token.
    /// </summary>
    IServiceClientAccessToken AccessToken { get; }

    /// <summary>
    /// Returns the server Uri.
    /// </summary>
    Uri ServiceUri { get; }
}
