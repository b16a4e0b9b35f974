// Stand-in for the host platform's licence entry that turns an option on or off.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class CustomLicenseEntry
    {
        public bool IsEnabled { get; set; }

        /// <summary>The licence item the entry stands for.</summary>
        public Lantedor.Platform.Interfaces.License.LicenseItem Id { get; set; }

        /// <summary>The entry's content, or null when it has none.</summary>
        public CustomLicenseEntryValue Value { get; set; }
    }
}
