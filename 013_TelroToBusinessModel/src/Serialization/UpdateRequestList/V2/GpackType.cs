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
        StreamvaultControlPanel = 1100000
    }
}
