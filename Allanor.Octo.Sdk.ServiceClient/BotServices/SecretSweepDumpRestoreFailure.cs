namespace Allanor.Octo.Sdk.ServiceClient.BotServices;

/// <summary>
/// Fehlerkanal einer Dump-Wiederherstellung.
/// </summary>
public enum SecretSweepDumpRestoreFailure
{
    /// <summary>Wiederherstellung erfordert eine Bestaetigung.</summary>
    ConfirmationRequired,
    /// <summary>Nicht vorhanden.</summary>
    NotFound,
    /// <summary>Dump existiert nicht mehr.</summary>
    DumpDeleted,
    /// <summary>Ein Schluessel des Dumps fehlt.</summary>
    DumpKeyMissing,
}
