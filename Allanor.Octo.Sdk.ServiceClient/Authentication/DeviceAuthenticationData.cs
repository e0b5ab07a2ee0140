namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Contains information which is used during the device pairing process.
/// </summary>
public class DeviceAuthenticationData: AuthenticationData
{
    /// <summary>
    /// Determines if the device authentication is pending and currently polling
    /// for updates (user has finalized the device authentication grant)
    /// </summary>
    public bool IsAuthenticationPending { get; set; }
}
