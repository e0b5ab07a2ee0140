namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>
/// Kinds of file entries.
/// </summary>
public static class FileEntryKinds
{
    /// <summary>
    /// A file.
    /// </summary>
    public const string File = "file";

    /// <summary>
    /// A folder.
    /// </summary>
    public const string Folder = "folder";

    /// <summary>
    /// A root.
    /// </summary>
    public const string Root = "root";
}
