/*
 * XML shape of one module: a Module element carrying Assembly and Enabled attributes.
 */
using System.Xml.Serialization;

namespace TelroTo.Modules.Configuration.Serialization
{
    [XmlRoot("Module")]
    public class Module
    {
        [XmlAttribute("Assembly")]
        public string Assembly { get; set; }

        [XmlAttribute("Enabled")]
        public bool IsEnabled { get; set; }
    }
}
