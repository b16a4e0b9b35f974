namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization.V2
{
    /// <summary>
    /// Values match the business GpackType one for one, so conversion by number keeps the meaning.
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
        Plugin = 800000,
        Windows = 900000,
        Firmware = 1000000,
        StreamvaultControlPanel = 1100000
    }
}
