namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

/// <summary>
/// Result of the device authorization request on identity server.
/// </summary>
public class DeviceAuthenticationRequestData
{
    /// <summary>
    /// When the grant will expire without activation.
    /// </summary>
    public DateTime? ExpiresAt { get; set; }
    
    /// <summary>
    /// Pairing-uri when the verification uri contains the user code
    /// </summary>
    public string? VerificationUriComplete { get; set; }
    
    /// <summary>
    /// Uri where the user can enter the provided user code (only if VerificationUriComplete is not set).
    /// </summary>
    public string? VerificationUri{ get; set; }
    
    /// <summary>
    /// Device code.
    /// </summary>
    public string? DeviceCode { get; set; }
    
    /// <summary>
    /// Code to enter manually on verification uri.
    /// </summary>
    public string? UserCode { get; set; }
    
    /// <summary>
    /// Polling interval to let the device authentication finish.
    /// </summary>
    public int PollingInterval { get; set; }
}
