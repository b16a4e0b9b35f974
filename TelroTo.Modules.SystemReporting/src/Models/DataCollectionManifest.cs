/*
 * XML shape of a data collection manifest: a Version element and a Files element holding one File
 * element per listed file.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class DataCollectionManifest
    {
        [XmlElement("Version")]
        public string Version { get; set; }
        [XmlArray("Files"), XmlArrayItem("File")]
        public List<DataCollectionFileInformation> Files { get; set; }
    }
}
