namespace TelroTo.Modules.Download.Business.Models
{
    /// <summary>
    /// Product kinds are spaced 100000 apart, and variants of one kind take the following values,
    /// as in 100000 and 100001.
    /// </summary>
    public enum GpackType
    {
        None,
        LorleTro = 100000,
        LantedorSelfUpdater = 100001,
        SystemAvailabilityMonitor = 200000,
        SecurityCenterSr = 300000,
        SecurityCenterCu = 300001,
        SecurityCenterSdk = 400000,
        SecurityCenterMobile = 500000,
        Patroller = 600000,
        Talrorix = 700000,
        Plugin =800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000,
        Question = 1200000,
        ProductUpdateInformation = 1300000,
        ProductUpdateInformationHistory = 1400000,
        RecommendedFirmwares = 1500000,
        SystemReporting = 1600000,
        BetaProgram = 1700000,
        SelectedModels = 1800000,
        FullUpdate = 1900000,
        LanguagePack = 2000000,
        AuthenticationConfiguration = 2100000,
        Alerts = 2200000,
        MasterConfiguration = 2300000,
        CustomPublicApiEndPoints = 2400000,
        SlaveUpdates = 2500000
    }
}
