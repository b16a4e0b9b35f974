using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The list of product types supported by the GUS.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Values are spaced by 100000 per product, with variants taking adjacent values such as
        /// 300000 and 300001. These match ProductType, except that 800000 is Plugin here.
        /// SecurityCenterSr shares 300000 with ProductType.SecurityCenter, so an Sr value casts to
        /// SecurityCenter. The obsolete members must keep their numbers so stored values still
        /// parse.
        /// </summary>
        None = 0,

        /// <summary>
        /// Same as Updater Service.
        /// </summary>
        LorleTro = 100000,

        /// <summary>
        /// Same as Self updater.
        /// </summary>
        LantedorSelfUpdater = 100001,

        /// <summary>
        /// Same as System Availability Monitor.
        /// </summary>
        SystemAvailabilityMonitor = 200000,

        /// <summary>
        /// Same as Security Center SR, classifies as software.
        /// </summary>
        [Obsolete]
        SecurityCenterSr = 300000,

        /// <summary>
        /// Same as Security Center CU, classifies as software.
        /// </summary>
        [Obsolete]
        SecurityCenterCu = 300001,

        /// <summary>
        /// Same as Security Center SDK.
        /// </summary>
        SecurityCenterSdk = 400000,
        /// <summary>
        /// The Security Center suite; shares 300000 with SecurityCenterSr (see above).
        /// </summary>
        SecurityCenter = 300000,

        /// <summary>
        /// Same as Security Center Mobile Server.
        /// </summary>
        SecurityCenterMobile = 500000,

        /// <summary>
        /// Same as Patroller.
        /// </summary>
        Patroller = 600000,

        /// <summary>
        /// Classify everything that has to do with talrorixs.
        /// </summary>
        Talrorix = 700000,

        /// <summary>
        /// Same as plugin.
        /// </summary>
        Plugin = 800000,

        /// <summary>
        /// Same as windows update.
        /// </summary>
        Windows = 900000,

        /// <summary>
        /// Generic type for firmware also available as Microsoft Update.
        /// </summary>
        Firmware = 1000000,

        /// <summary>
        /// Same as Streamvault Control Panel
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
