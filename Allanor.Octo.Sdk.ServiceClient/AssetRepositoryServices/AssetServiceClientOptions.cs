namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices
{
    /// <summary>
    /// Extends the shared service options. FileTransferTimeout is a limit separate from
    /// HttpClientTimeout and defaults to one hour.
    /// </summary>
    public class AssetServiceClientOptions : ServiceClientOptions
    {
        public string? TenantId { get; set; }

        /// <remarks>
        /// Only applies to file transfers (<c>UploadClient</c>/<c>DownloadClient</c>), which pass
        /// the value per request. All other clients use the shared <c>HttpClient</c> timeout —
        /// increase <see cref="ServiceClientOptions.HttpClientTimeout"/> for slow operations on those clients.
        /// </remarks>
        public TimeSpan FileTransferTimeout { get; set; } = TimeSpan.FromHours(1);
    }
}
