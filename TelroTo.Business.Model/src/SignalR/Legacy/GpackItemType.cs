/*
 * Maps item type names to the database values named in the summary, each set explicitly from 0 to
 * 16 without gaps.
 */
namespace TelroTo.Business.Model.SignalR.Legacy
{
    /// <summary>
    /// Database values for EnumGPackItemType
    /// </summary>
    public enum GpackItemType
    {
        /// <summary>
        /// Values are explicit, so renumbering one would change what is stored.
        /// </summary>
        SecurityCenter = 0,
        WindowsUpdate = 1,
        Driver = 2,
        SecurityCenterSr = 3,
        SecurityCenterCu = 4,
        Talrorix = 5,
        Axis = 6,
        Patroller = 7,
        UpdaterService = 8,
        SelfUpdater = 9,
        SystemAvailabilityMonitorAgent = 10,
        SecurityCenterSdk = 11,
        SecurityCenterMobile = 12,
        Plugin = 13,
        Microsoft = 14,
        Firmware = 15,
        Streamvault = 16
    }
}
