// Stand-in for the host platform's licence entry that turns an option on or off.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class CustomLicenseEntry
    {
        public bool IsEnabled { get; set; }
    }
}
