using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Definition of the SignalR client.
/// </summary>
public interface ISignalRClient<out TOptions> where TOptions : SignalRClientOptions
{
    /// <summary>
    /// Returns the access token.
    /// </summary>
    IServiceClientAccessToken ClientAccessToken { get; }

    /// <summary>
    /// The SignalR client options.
    /// </summary>
    TOptions Options { get; }

    /// <summary>
    /// The SignalR Server Uri.
    /// </summary>
    Uri ServiceUri { get; }

    /// <summary>
    /// Indicator that the underlying connection is permanently connected.
    /// </summary>
    bool IsAlive { get; }

    /// <summary>
    /// Enable automatic reconnection on connection lost.
    /// </summary>
    void EnableReconnect(Func<bool, Task> onReconnectFunction);

    /// <summary>
    /// Start the connection.
    /// </summary>
    Task StartAsync(Func<bool, Task> onConnectFunction, CancellationToken stoppingToken);

    /// <summary>
    /// Stop the connection.
    /// </summary>
    Task StopAsync();
}
