/*
 * XML-serializable settings for Sony unit discovery: credentials, HTTPS use and the secure port,
 * with defaults set in the constructor. The HTTPS flag is stored as an integer element behind a
 * Boolean wrapper. Unknown elements are kept so they survive a round trip.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig 
{
    [XmlRoot("SonyDiscoveryConfig")]
    public class SonyDiscoveryConfig 
    {
        public SonyDiscoveryConfig()
        {
            UserName = String.Empty;
            Password = String.Empty;
            UseHttps = false;
            SecureHttpPort = 443;
        }

        [XmlElement("UserName")]
        public String UserName { get; set; }

        [XmlElement("Password")]
        public String Password  { get; set; }

        /// <summary>
        /// Written as 0 or 1; when read back, any nonzero value means true.
        /// </summary>
        [XmlElement("UseHttps")]
        public Int32 UseHttpsSerializable { get; set; }
        [XmlElement("SecureHttpPort")]
        public Int32 SecureHttpPort { get; set; }

        [XmlIgnore]
        public Boolean UseHttps
        {
            get { return UseHttpsSerializable != 0; }
            set { UseHttpsSerializable = value ? 1 : 0; }
        }

        public static SonyDiscoveryConfig Deserialize(String xml) 
        {
            return SerializationHelper.Deserialize<SonyDiscoveryConfig>(xml);
        }

        public string Serialize() 
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(SonyDiscoveryConfig));
        }

        /// <summary>
        /// Elements the serializer doesn't recognize land here and are written out again on
        /// Serialize.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
