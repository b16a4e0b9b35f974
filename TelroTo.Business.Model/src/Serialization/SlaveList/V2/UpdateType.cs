/*
 * Same codes as V1, except that 800000 is named Plugin here instead of DecisionSupportSystem, so
 * the stored number is the same in both versions.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    public enum UpdateType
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
        StreamvaultControlPanel = 1100000
    }
}
