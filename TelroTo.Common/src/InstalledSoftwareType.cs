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
        // Members below are the names the other update-service parts use for the products above; each takes its namesake's value.
        AutoUpdate = SelfUpdater,
        Gus = UpdaterService,
        LantedorAutoUpdater = SelfUpdater,
        SecurityCenterServer = SecurityCenter,
        SecurityCenterWithSdk = SecurityCenterSdk,
        StreamVaultControlPanel = StreamvaultControlPanel,
        SysAvailabilityMonitorAgent = SystemAvailabilityMonitorAgent,
        UpdateService = UpdaterService
    }
}
