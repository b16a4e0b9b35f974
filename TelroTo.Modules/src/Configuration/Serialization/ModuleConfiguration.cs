/*
 * XML root ModuleConfiguration whose repeated Module child elements form the module array, empty
 * by default.
 */
using System;
using System.Xml.Serialization;

namespace TelroTo.Modules.Configuration.Serialization
{
    [XmlRoot("ModuleConfiguration"), Serializable]
    public class ModuleConfiguration
    {
        [XmlElement("Module")]
        public Module[] Modules { get; set; } = new Module[0];
    }
}
