// DTOs mirroring the virtual folder / file tree GraphQL schema and the web-mounted file view endpoint.
namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>Aggregated subtree counts computed by the file tree stats endpoint.</summary>
public class FolderStatsDto
{
    /// <summary>Number of folders in the subtree, including the folder itself.</summary>
    public long Folders { get; set; }

    /// <summary>Number of non-deleted files in the subtree (hidden entries are not included).</summary>
    public long Files { get; set; }

    /// <summary>Total payload size of all files in the subtree, in bytes.</summary>
    public long Bytes { get; set; }

    /// <summary>Number of files in the subtree still referenced by RT assets.</summary>
    public long LinkedFiles { get; set; }

    /// <summary>
    /// Subtree entries the service kept out of <see cref="Folders"/> and <see cref="Files"/>.
    /// </summary>
    public long HiddenEntries { get; set; }

    /// <summary>
    /// True when every subtree folder's enumeration completed; otherwise the counts are a lower bound.
    /// </summary>
    public bool Complete { get; set; }

    /// <summary>
    /// The service-chosen linked-file sample. Ordering and truncation are decided by the service.
    /// </summary>
    public List<LinkedFileSampleDto> LinkedSamples { get; set; } = [];
}

/// <summary>One linked file folded into <see cref="FolderStatsDto.LinkedSamples"/>, with the RT entities referencing it.</summary>
public class LinkedFileSampleDto
{
    /// <summary>The linked file's RT id.</summary>
    public string RtId { get; set; } = string.Empty;

    /// <summary>The linked file's name.</summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>The linked file's logical path.</summary>
    public string Path { get; set; } = string.Empty;

    /// <summary>The RT entities referencing the file.</summary>
    public List<LinkedEntityDto> Entities { get; set; } = [];
}

/// <summary>A compact reference to an RT entity, as attached to a linked-file sample.</summary>
public class LinkedEntityDto
{
    /// <summary>The referencing entity's RT id.</summary>
    public string RtId { get; set; } = string.Empty;

    /// <summary>The referencing entity's CK type id.</summary>
    public string CkTypeId { get; set; } = string.Empty;

    /// <summary>The referencing entity's display name.</summary>
    public string DisplayName { get; set; } = string.Empty;
}

/// <summary>
/// Request body for stream-zip downloads: either an explicit set of
/// file paths (<see cref="Items"/>) or the files RT assets reference (<see cref="RtIds"/>), resolved service-side.
/// </summary>
public class ZipRequestDto
{
    /// <summary>File paths to include in the archive.</summary>
    public List<FileRefDto>? Items { get; set; }

    /// <summary>RT ids whose referenced files are included in the archive, resolved service-side.</summary>
    public List<string>? RtIds { get; set; }

    /// <summary>Desired download name for the archive.</summary>
    public string? FileName { get; set; }
}

/// <summary>Identifies a single file by root well-known name and logical path.</summary>
public class FileRefDto
{
    /// <summary>The root well-known name the path is rooted below.</summary>
    public string Root { get; set; } = string.Empty;

    /// <summary>The logical, forward-slash, root-relative path.</summary>
    public string? Path { get; set; }
}

/// <summary>A page of tree entries plus relay pagination metadata.</summary>
public class FilesPage
{
    /// <summary>The entries of this page.</summary>
    public List<FileEntryDto> Items { get; set; } = new();

    /// <summary>Total number of matching entries, independent of paging.</summary>
    public long TotalCount { get; set; }

    /// <summary>Opaque cursor of the last item, for the next page; null at the end.</summary>
    public string? EndCursor { get; set; }

    /// <summary>True when another page follows.</summary>
    public bool HasNextPage { get; set; }
}

/// <summary>The computed impact of a subtree deletion, as returned by the service delete preview — <see cref="Stats"/> plus
/// the linked-file count and the subtree root entry.</summary>
public class DeleteImpactDto
{
    /// <summary>Subtree statistics, incl. the linked-file sample.</summary>
    public FolderStatsDto Stats { get; set; }

    /// <summary>The linked-file count the delete guard uses.</summary>
    public int? LinkedCount { get; set; }

    /// <summary>The subtree root entry the preview was computed for.</summary>
    public FileEntryDto Entry { get; set; } = new();
}

/// <summary>Body for the `/linked-counts` endpoint.</summary>
public class LinkedCountsRequestDto
{
    /// <summary>The file RT ids to count references for.</summary>
    public List<string> RtIds { get; set; } = [];
}

/// <summary>Response of the `/linked-counts` endpoint: referencing-asset count per file RT id.</summary>
public class LinkedCountsDto
{
    /// <summary>Per-id reference count.</summary>
    public Dictionary<string, int> Counts { get; set; } = [];
}

/// <summary>One entry of the file tree: a root, a folder or a file.</summary>
public class FileEntryDto
{
}

/// <summary>The write capabilities the server reports.</summary>
public class FilesCapabilitiesDto
{
}
