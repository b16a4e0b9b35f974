/*
 * Extends V1's states 0 to 5 with explicit values 6 to 10, 13 and 16; 11, 12, 14 and 15 have no
 * name.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    public enum UpdateServiceState
    {
        Unknown,
        Idle,
        Installing,
        Downloading,
        Processing,
        Locked,
        Busy = 6,
        CheckingForUpdates = 7,
        CompletedDownload = 8,
        Download = 9,
        DownloadOnlyInProgress = 10,
        NotConfigured = 13,
        NotAvailable = 16
    }
}
