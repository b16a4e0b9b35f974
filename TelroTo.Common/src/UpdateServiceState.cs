namespace TelroTo.Common
{
    public enum UpdateServiceState
    {
        /// <summary>
        /// Unknown is the default.
        /// </summary>
        Unknown = 0,
        Idle = 1,
        Installing = 2,
        Downloading = 3,
        Processing = 4,
        Locked = 5,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Busy = 6,
        CheckingForUpdates = 7,
        CompletedDownload = 8,
        Download = 9,
        DownloadOnlyInProgress = 10,
        GoodToGo = Idle,
        InstallationInProgress = Installing,
        NotConfigured = 13,
        Ready = Idle,
        Updating = Installing,
        NotAvailable = 16
    }
}
