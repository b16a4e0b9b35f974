/*
 * Numbers the V2 update kinds by product family in steps of 100000, with the 1100000 block
 * numbered one by one.
 */
namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    /// <summary>
    /// In V2, 800000 is Plugin where V1 had DecisionSupportSystem, so the same number maps to
    /// different names.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// None is 0, so an update whose Type is never set reads as None.
        /// </summary>
        None = 0,
        LorleTro = 100000,
        LantedorSelfUpdater = 100001,
        SystemAvailabilityMonitor = 200000,
        SecurityCenterSr = 300000,
        SecurityCenterCu = 300001,
        SecurityCenterSdk = 400000,
        /// <summary>
        /// SecurityCenter has the same value as SecurityCenterSr, so the two compare equal and a
        /// stored 300000 cannot tell them apart.
        /// </summary>
        SecurityCenter = 300000,
        SecurityCenterMobile = 500000,
        Patroller = 600000,
        Talrorix = 700000,
        Plugin = 800000,
        Windows = 900000,
        Firmware = 1000000,
        /// <summary>
        /// From here each kind takes the next number, ending with SlaveUpdates at 1100032.
        /// </summary>
        StreamvaultControlPanel = 1100000,
        CompatibilityPack = 1100001,
        ControlPanel = 1100002,
        Grapevine = 1100003,
        Gsu = 1100004,
        Gus = 1100005,
        LorleTroManager = 1100006,
        Miscellaneous = 1100007,
        MobileServer = 1100008,
        Sam = 1100009,
        SecureTool = 1100010,
        SecurityCenterPatch = 1100011,
        SecurityCenterServicePack = 1100012,
        SystemAvailabilityMonitorAgent = 1100013,
        UpdateServiceFullBinaries = 1100014,
        UpdateServiceInstaller = 1100015,
        UpdaterService = 1100016,
        WindowsUpdate = 1100017,
        TelroTo = 1100018,
        LantedorClearanceSelf = 1100019,
        ProductUpdateInformation = 1100020,
        ProductUpdateInformationHistory = 1100021,
        RecommendedFirmwares = 1100022,
        SystemReporting = 1100023,
        BetaProgram = 1100024,
        SelectedModels = 1100025,
        FullUpdate = 1100026,
        LanguagePack = 1100027,
        AuthenticationConfiguration = 1100028,
        Alerts = 1100029,
        MasterConfiguration = 1100030,
        CustomPublicApiEndPoints = 1100031,
        SlaveUpdates = 1100032
    }
}
