namespace TelroTo.Business.Model.SignalR.Master
{
    /// <summary>
    /// The list of product types supported by the GUS.
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Product types use wide numeric bands so related variants can take nearby values, as
        /// LantedorSelfUpdater does at 100001 next to 100000. These values match UpdateType for
        /// every product except 800000, which is DecisionSupportSystem here and Plugin in
        /// UpdateType. Keep both enums aligned when adding entries.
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
        /// Classify every type of Security Center SR.
        /// </summary>
        SecurityCenter = 300000,

        /// <summary>
        /// Same as Security Center SDK.
        /// </summary>
        SecurityCenterSdk = 400000,

        /// <summary>
        /// Same as Security Center Mobile Server.
        /// </summary>
        SecurityCenterMobile = 500000,

        /// <summary>
        /// Same as Patroller.
        /// </summary>
        Patroller = 600000,

        /// <summary>
        /// Classify everything that has to do with talrorixs (HID, firmware, driver CD, etc).
        /// </summary>
        Talrorix = 700000,

        /// <summary>
        /// Shares 800000 with UpdateType.Plugin, so a numeric cast between the two enums maps one
        /// onto the other.
        /// </summary>
        DecisionSupportSystem = 800000,

        /// <summary>
        /// Represents Microsoft update. Usually would be correspond to Windows Update feature.
        /// </summary>
        Windows = 900000,

        Firmware = 1000000,

        StreamvaultControlPanel = 1100000
    }
}
