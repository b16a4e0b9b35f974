/*
 * Like ProductType, but Security Center has two codes: SecurityCenterSr at 300000 and
 * SecurityCenterCu at 300001. The other values are multiples of 100000, except LantedorSelfUpdater
 * at 100001.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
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
        DecisionSupportSystem = 800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000
    }
}
