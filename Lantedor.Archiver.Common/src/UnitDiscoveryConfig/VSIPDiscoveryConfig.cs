/*
 * XML-serializable settings for VSIP unit discovery: a port range, unique-port, multicast and
 * unicast-response switches, certificate and key strings, and a packet rate. Each switch is
 * serialized as a 0/1 integer behind an [XmlIgnore] Boolean wrapper. Deserialize and Serialize go
 * through the shared serialization helper, and unknown elements are preserved.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig {
    [XmlRoot("VSIPDiscoveryConfig")]
    public class VSIPDiscoveryConfig {
        public VSIPDiscoveryConfig() 
        {
            // Defaults are ports 4000 to 6000, unique port and unicast response on, multicast off,
            // 1000 packets per second, and an empty certificate and key.
            StartPort = 4000;
            StopPort = 6000;
            UseUniquePort = true;
            CACertificate = String.Empty;
            SSLPassKey = String.Empty;
            PacketPerSecond = 1000;
            MulticastDiscovery = false;
            UnicastResponse = true;
        }

        [XmlElement("StartPort")]
        public Int32 StartPort { get; set; }

        [XmlElement("StopPort")]
        public Int32 StopPort { get; set; }

        /// <summary>
        /// The serializer sets only the elements present in the XML, so a missing element keeps the
        /// constructor default; for example, no UseUniquePort element leaves it true.
        /// </summary>
        [XmlElement("UseUniquePort")]
        public Int32 UseUniquePortSerializable { get; set; }

        [XmlIgnore]
        public bool UseUniquePort
        {
            get {  return UseUniquePortSerializable != 0;  }
            set { UseUniquePortSerializable = value ? 1 : 0; }
        }

        [XmlElement("CACertificate")]
        public String CACertificate { get; set; }

        [XmlElement("SSLPassKey")]
        public String SSLPassKey { get; set; }

        [XmlElement("PacketPerSecond")]
        public Int32 PacketPerSecond { get; set; }

        [XmlElement("MulticastDiscovery")]
        public Int32 MulticastDiscoverySerializable { get; set; }

        [XmlIgnore]
        public bool MulticastDiscovery
        {
            get {  return MulticastDiscoverySerializable != 0;  }
            set { MulticastDiscoverySerializable = value ? 1 : 0; }
        }

        [XmlElement("UnicastResponse")]
        public Int32 UnicastResponseSerializable { get; set; }

        [XmlIgnore]
        public Boolean UnicastResponse
        {
            get {  return UnicastResponseSerializable != 0;  }
            set { UnicastResponseSerializable = value ? 1 : 0; }
        }

        public static VSIPDiscoveryConfig Deserialize(String xml) {
            return SerializationHelper.Deserialize<VSIPDiscoveryConfig>(xml);
        }

        public string Serialize() {
            return SerializationHelper.SerializeToCompactXml(this, typeof(VSIPDiscoveryConfig));
        }

        /// <summary>
        /// Collects unrecognized elements so that a deserialize followed by a serialize keeps them.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
