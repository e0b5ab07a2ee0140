using System;

namespace Allanor.Octo.Sdk.ServiceClient;
/// <summary>
/// Access token used for GraphQL and Web socket connections.
/// </summary>
public interface IServiceClientAccessToken
{
    /// <summary>
    /// The access token.
    /// </summary>
    string? AccessToken { get; set; }
 
    /// <summary>
    /// Information, that the access token has been updated.
    /// </summary>
    event EventHandler AccessTokenUpdated;
}
