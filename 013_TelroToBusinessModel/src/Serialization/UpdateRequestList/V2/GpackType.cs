namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V2
{
    /// <summary>
    /// In V2, 800000 is Plugin where V1 had DecisionSupportSystem, so mapping between the two must
    /// handle that.
    /// </summary>
    public enum GpackType
    {
        None = 0,
        LorleTro = 100000,
        LantedorSelfUpdater = 100001,
        SystemAvailabilityMonitor = 200000,
        SecurityCenterSr = 300000,
        SecurityCenterCu = 300001,
        SecurityCenterSdk = 400000,
        SecurityCenterMobile = 500000,
        Patroller = 600000,
        Talrorix = 700000,
        Plugin = 800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000,
        SupportedVersion = 1200000,
        Gunify = 1300000,
        GunifyFixSuite = 1400000,
        OneUpdater = 1500000,
        SoftwareUpdate = 1600000,
        SoftwarePatch = 1700000,
        SystemCompatibility = 1800000,
        Hotfix = 1900000,
        GrUpgrader = 2000000,
        LicenseVerifier = 2100000,
        LicenseUpdaterHelper = 2200000,
        ClientInstallerHelper = 2300000,
        RecommendedFirmware = 2400000,
        PrivilegedStatement = 2500000
    }
}
