// Stand-in for the host platform's advanced security setting (a name and a value); the setting names the client reads.
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig
{
    public class AdvancedSetting
    {
        public const string RemoveNeverExpireFromCardholdersAndCredentials = "RemoveNeverExpireFromCardholdersAndCredentials";

        public const string UseNewLineAsASeparatorWhenExportingAccessTo = "UseNewLineAsASeparatorWhenExportingAccessTo";

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }

        public AdvancedSetting()
        {
        }

        public AdvancedSetting(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
