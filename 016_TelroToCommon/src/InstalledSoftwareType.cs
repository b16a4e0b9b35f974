namespace TelroTo.Common
{
    public enum InstalledSoftwareType
    {
        /// <summary>
        /// The values jump (4 and 10 to 12 are missing), so do not fill the gaps without checking
        /// what is stored.
        /// </summary>
        UpdaterService = 1,
        SecurityCenter = 2,
        Talrorix = 3,
        SelfUpdater = 5,
        SystemAvailabilityMonitorAgent = 6,
        Patroller = 7,
        SecurityCenterSdk = 8,
        SecurityCenterMobile = 9,
        StreamvaultControlPanel = 13,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        AutoUpdate = 14,
        Gus = 15,
        LantedorAutoUpdater = 16,
        SecurityCenterServer = 17,
        SecurityCenterWithSdk = 18,
        StreamVaultControlPanel = 19,
        SysAvailabilityMonitorAgent = 20,
        UpdateService = 21
    }
}
