/*
 * Product codes are explicit multiples of 100000, except LantedorSelfUpdater at 100001. Because
 * the values are explicit, reordering the members keeps each stored value.
 */
namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    public enum ProductType
    {
        None = 0,
        LorleTro = 100000,
        LantedorSelfUpdater = 100001,
        SystemAvailabilityMonitor = 200000,
        SecurityCenter = 300000,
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
