namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Settings of a SignalR client.
/// </summary>
public class SignalRClientOptions
{
}
