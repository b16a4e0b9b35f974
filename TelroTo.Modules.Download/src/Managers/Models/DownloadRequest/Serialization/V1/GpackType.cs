/*
 * Holds the same members and explicit numbers as the Download serialization GpackType, so the same
 * number maps to the same member name in both enums.
 */
namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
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
