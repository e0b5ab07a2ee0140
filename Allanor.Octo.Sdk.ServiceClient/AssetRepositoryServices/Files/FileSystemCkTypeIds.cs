namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>
/// Construction kit type ids and well-known names of the file system model.
/// </summary>
public static class FileSystemCkTypeIds
{
    /// <summary>
    /// File system item type.
    /// </summary>
    public const string FileSystemItem = "System.Files/FileSystemItem";

    /// <summary>
    /// Folder type.
    /// </summary>
    public const string Folder = "System.Files/Folder";

    /// <summary>
    /// Folder root type.
    /// </summary>
    public const string FolderRoot = "System.Files/FolderRoot";

    /// <summary>
    /// Well-known name of the default root.
    /// </summary>
    public const string DefaultRootWellKnownName = "Files";

    /// <summary>
    /// Role for file management.
    /// </summary>
    public const string FileManagementRole = "FileManagement";
}
