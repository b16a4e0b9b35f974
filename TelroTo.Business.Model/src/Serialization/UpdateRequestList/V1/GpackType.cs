/*
 * Same codes as the update-list V1 UpdateType: Security Center is split into SecurityCenterSr at
 * 300000 and SecurityCenterCu at 300001, and LantedorSelfUpdater is 100001.
 */
namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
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
        DecisionSupportSystem = 800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000
    }
}
