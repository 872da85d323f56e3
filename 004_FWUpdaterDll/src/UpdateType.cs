/*
 * Chooses UpdateFW's sequence; None hits the default case and returns Fail.
 */
namespace FWUpdaterDll
{
    public enum UpdateType
    {
        None,
        UpdateFWAndEDIDWithoutBackup,
        UpdateFWWithBackupEDIDAndColor,
        UpdateFWAndEDIDWithBackupColor,
        UpdateEDID,
    }
}
