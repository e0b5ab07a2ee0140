namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

/// <summary>
/// Behaviour when an upload target already exists.
/// </summary>
public enum FileConflictMode
{
    /// <summary>
    /// The upload fails.
    /// </summary>
    Fail = 0,

    /// <summary>
    /// The existing file is replaced.
    /// </summary>
    Replace = 1,

    /// <summary>
    /// Both files are kept.
    /// </summary>
    KeepBoth = 2
}
