using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>
/// Semantic client for the Octo Files endpoints (<c>/files/v1/{tenant}/...</c>) on asset-repository-service.
/// Capabilities are reported by <see cref="GetCapabilitiesAsync"/>.
/// </summary>
public interface IFilesClient
{
    // ---------- Capabilities ----------

    /// <summary>
    /// Reads the server's write capabilities.<br/>
    /// <c>GET /files/v1/capabilities</c>.
    /// </summary>
    Task<FilesCapabilitiesDto> GetCapabilitiesAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Uploads content at (root, path). Creates the file, or overwrites it according to
    /// <paramref name="conflict"/>.<br/>
    /// <c>PUT /files/v1/{mesh}/{root}/content[?path=…][&amp;conflict=…][&amp;createFolders=true]</c>.
    /// </summary>
    /// <param name="root">RootName of the target root. MUST be non-null and non-whitespace.</param>
    /// <param name="path">Folder chain relative to the root (<c>dirA/dirB</c>), or null for the root itself.</param>
    /// <param name="content">Bytes to upload. The caller owns the stream and must dispose it; this method does not.</param>
    /// <param name="contentType">Declared MIME type. Defaults to <c>application/octet-stream</c> when null.</param>
    /// <param name="conflict">Overwrite behaviour when the target exists. Defaults to <see cref="FileConflictMode.Fail"/>.</param>
    /// <param name="createFolders">
    /// When true, missing intermediate folders are created automatically. Defaults to false.
    /// </param>
    Task<FileEntryDto> UploadAsync(
        string root,
        string path,
        Stream content,
        string? contentType = null,
        FileConflictMode conflict = FileConflictMode.Fail,
        bool createFolders = false,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Uploads a file directly into a known folder instance.
    /// <c>PUT /files/v1/{mesh}/content?folder={folderRtId}[&amp;conflict=…]</c>.
    /// </summary>
    /// <param name="folderRtId">System.Files/Folder RtId the file is uploaded into.</param>
    /// <param name="name">New file name. MUST be non-null and non-whitespace.</param>
    /// <param name="content">Bytes to upload. The caller owns the stream and must dispose it.</param>
    /// <param name="contentType">Declared MIME type. Defaults to <c>application/octet-stream</c> when null.</param>
    /// <param name="conflict">Overwrite behaviour when a file with that name already exists in the folder.</param>
    Task<FileEntryDto> UploadToFolderAsync(
        string folderRtId,
        string name,
        Stream content,
        string? contentType = null,
        FileConflictMode conflict = FileConflictMode.Fail,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Replaces the bytes of an existing file by its file ref, keeping its name, location and links.<br/>
    /// <c>PUT /files/v1/{mesh}/content/{fileRtId}</c>.
    /// </summary>
    Task<FileEntryDto> ReplaceContentAsync(
        string fileRtId,
        Stream content,
        string? contentType = null,
        CancellationToken cancellationToken = default);

    // ---------- Read ----------

    /// <summary>
    /// Downloads the bytes of a file.<br/>
    /// <c>GET /files/v1/{mesh}/{root}/content[?path=…][&amp;inline=…]</c>.
    /// Callers MUST dispose the returned object.
    /// </summary>
    /// <param name="inline">When true, the file is requested with <c>Content-Disposition: inline</c>;
    /// when false (default), <c>attachment</c>.</param>
    Task<FileDownload> DownloadAsync(string root, string? path, bool inline = false, CancellationToken cancellationToken = default);

    /// <summary>
    /// Downloads a file by its <c>System.Files/FileSystemItem</c> RtId.<br/>
    /// <c>GET /files/v1/{mesh}/content/{fileRtId}[?inline=…]</c>.
    /// </summary>
    Task<FileDownload> DownloadByIdAsync(string fileRtId, bool inline = false, CancellationToken cancellationToken = default);

    /// <summary>
    /// Downloads a ZIP archive built from a folder subtree and/or explicit file/folder ids.<br/>
    /// <c>POST /files/v1/{mesh}/zip</c>.
    /// </summary>
    Task<FileDownload> DownloadZipAsync(ZipRequestDto request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Overload of <see cref="DownloadZipAsync(ZipRequestDto, CancellationToken)"/> taking raw
    /// file/folder ids.
    /// </summary>
    Task<FileDownload> DownloadZipAsync(
        IEnumerable<string> rtIds,
        string? fileName = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Fetches aggregated statistics for a folder subtree.<br/>
    /// <c>GET /files/v1/{mesh}/{root}/stats[?path=…]</c>.
    /// </summary>
    Task<FolderStatsDto> GetFolderStatsAsync(string root, string? path = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Fetches aggregated statistics for a folder subtree, addressed by its RtId.<br/>
    /// <c>GET /files/v1/{mesh}/folders/{id}/stats</c>.
    /// </summary>
    Task<FolderStatsDto> GetFolderStatsByIdAsync(string folderRtId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns, for each file in <paramref name="rtIds"/> that has linked items, the count of linked
    /// items — keyed by the file's RtId.<br/>
    /// <c>POST /files/v1/{mesh}/linked-counts</c>.
    /// </summary>
    Task<IReadOnlyDictionary<string, int>> GetLinkedCountsAsync(IEnumerable<string> rtIds, CancellationToken cancellationToken = default);

    // ---------- Browse ----------

    /// <summary>
    /// Lists the roots of the scoped mesh.<br/>
    /// <c>GET /files/v1/{mesh}/roots[?first=N&amp;after=cursor]</c>.
    /// </summary>
    Task<FilesPage> ListRootsAsync(int first = 100, string? after = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Fetches the entry at a specific (root, path).<br/>
    /// <c>GET /files/v1/{mesh}/{root}/entry[?path=…]</c>.
    /// </summary>
    Task<FileEntryDto> GetEntryAsync(string root, string? path = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Fetches an entry by its <c>System.Files/FileSystemItem</c> RtId.<br/>
    /// <c>GET /files/v1/{mesh}/entries/{id}</c>.
    /// </summary>
    Task<FileEntryDto> GetEntryByIdAsync(string rtId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lists the direct children of a folder path inside a named root.<br/>
    /// <c>GET /files/v1/{mesh}/{root}/children[?path=…][&amp;first=N][&amp;after=cursor]</c>.
    /// </summary>
    Task<FilesPage> ListChildrenAsync(
        string root,
        string? path = null,
        int first = 100,
        string? after = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Lists the direct children of a folder instance, addressed by its RtId.<br/>
    /// <c>GET /files/v1/{mesh}/folders/{id}/children[?first=N][&amp;after=cursor]</c>.
    /// </summary>
    Task<FilesPage> ListChildrenByIdAsync(
        string folderRtId,
        int first = 100,
        string? after = null,
        CancellationToken cancellationToken = default);

    // ---------- Management ----------

    /// <summary>
    /// Creates a root instance.<br/>
    /// <c>POST /files/v1/{mesh}/roots</c>.
    /// </summary>
    /// <param name="name">Display name. MUST be non-null and non-whitespace.</param>
    /// <param name="wellKnownName">Semantic identifier used by services to look up the root.</param>
    Task<FileEntryDto> CreateRootAsync(
        string name,
        string wellKnownName,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates an empty folder under <paramref name="parentPath"/> in <paramref name="root"/>.<br/>
    /// <c>POST /files/v1/{mesh}/{root}/folders[?parentPath=…]</c>.
    /// </summary>
    /// <param name="parentPath">Folder chain relative to the root, or null/empty for a top-level folder.</param>
    /// <param name="name">Display name of the new folder. MUST be non-null and non-whitespace.</param>
    /// <param name="cancellationToken">Cancels the in-flight HTTP call.</param>
    Task<FileEntryDto> CreateFolderAsync(
        string root,
        string? parentPath,
        string name,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates an empty folder inside the folder identified by <paramref name="parentRtId"/>.<br/>
    /// <c>POST /files/v1/{mesh}/folders/{parentRtId}</c>.
    /// </summary>
    /// <param name="parentRtId">RtId of the parent folder.</param>
    /// <param name="name">Display name of the new folder. MUST be non-null and non-whitespace.</param>
    /// <param name="cancellationToken">Cancels the in-flight HTTP call.</param>
    Task<FileEntryDto> CreateFolderInAsync(
        string parentRtId,
        string name,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Renames a file or folder entry.<br/>
    /// <c>POST /files/v1/{mesh}/entries/{rtId}/rename</c>.
    /// </summary>
    Task RenameAsync(string rtId, string newName, CancellationToken cancellationToken = default);

    /// <summary>
    /// Moves an entry (file or folder subtree) into the folder <paramref name="targetFolderRtId"/>,
    /// keeping its name.<br/>
    /// <c>POST /files/v1/{mesh}/entries/{rtId}/move</c>.
    /// </summary>
    Task MoveAsync(string rtId, string targetFolderRtId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Deletes an entry instance by RtId.<br/>
    /// <c>DELETE /files/v1/{mesh}/entries/{rtId}</c>.
    /// </summary>
    Task DeleteAsync(string rtId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Dry-run of <see cref="DeleteAsync"/>: reports the impact a delete of the entry's
    /// subtree would have.<br/>
    /// <c>GET /files/v1/{mesh}/entries/{rtId}/delete-impact</c>.
    /// </summary>
    Task<DeleteImpactDto> GetDeleteImpactAsync(string rtId, CancellationToken cancellationToken = default);
}
