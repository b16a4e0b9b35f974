// Stand-in for the host platform's licence option of an item (its value: whether it is on).
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class LicenseOption
    {
        public CustomLicenseEntry Value { get; set; }
    }
}
