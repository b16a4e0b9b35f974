// Stand-in for the host platform's content of a custom licence entry (its name, group, count and icons).
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class CustomLicenseEntryValue
    {
        public string Name { get; set; }

        /// <summary>The name of the custom licence page the entry is shown on.</summary>
        public string GroupName { get; set; }

        /// <summary>The licensed count; 0 or less for an option that is only on or off.</summary>
        public int Count { get; set; }

        public string ItemIconUri { get; set; }

        public byte[] ItemIcon64 { get; set; }

        public string GroupIconUri { get; set; }

        public byte[] GroupIcon64 { get; set; }
    }
}
