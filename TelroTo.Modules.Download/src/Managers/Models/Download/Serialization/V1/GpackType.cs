/*
 * Gpack kinds with explicit numbers grouped in steps of 100000, so reordering members never
 * changes a stored value; None stays zero and is the default.
 */
namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization.V1
{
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
        DecisionSupportSystem = 800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000
    }
}
