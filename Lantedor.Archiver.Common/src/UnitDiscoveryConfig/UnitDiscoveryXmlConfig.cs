using System;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Configuration.Settings.Sections;
using Lantedor.Diagnostics.Logging;
using Lantedor.Serialization;
namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Base classes for unit discovery configurations.
    /// </summary>
    [XmlRoot("UnitDiscoveryXmlConfig")]
    public class UnitDiscoveryXmlConfig
    {
        /// <summary>
        /// These defaults stay in effect for any element absent from the stored XML.
        /// </summary>
        public UnitDiscoveryXmlConfig()
        {
            SearchExtensions = true;
            NetworkCard = 0;
            RefuseBasicAuthentication = true;
        }

        #region Serialize

        /// <summary>
        /// Stored as an integer in the XML. Any nonzero value reads as true, and the setter writes
        /// only 0 or 1.
        /// </summary>
        [XmlElement("SearchExtensions")]
        public Int32 SearchExtensionsSerializable { get; set; }

        [XmlIgnore]
        public Boolean SearchExtensions
        {
            get 
            { 
                return SearchExtensionsSerializable != 0; 
            }
            set 
            { 
                SearchExtensionsSerializable = (value) ? 1 : 0;
            }
        }

        [XmlElement("NetworkCard")]
        public Int32 NetworkCard { get; set; }

        /// <summary>
        /// Unlike the other flag, this one is serialized directly as a Boolean, so the XML holds
        /// true/false rather than 1/0.
        /// </summary>
        [XmlElement("RefuseBasicAuthentication")]
        public Boolean RefuseBasicAuthentication { get; set; }
        #endregion Serialize

        /// <summary>
        /// Deserialized a UnitDiscoveryXmlConfig from its XML representation.
        /// </summary>
        public static UnitDiscoveryXmlConfig Deserialize(String xml)
        {
            return SerializationHelper.Deserialize<UnitDiscoveryXmlConfig>(xml);
        }

        /// <summary>
        /// Serializes a UnitDiscoveryXmlConfig to its XML representation.
        /// </summary>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(UnitDiscoveryXmlConfig));
        }

        /// <summary>
        /// Contains extra XML elements
        /// LIMITATION: only the elements will be merged.
        /// The root node will always be that of the object serialized.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
