using System;
using Lantedor.Network;
using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing Acti discovery configuration
    /// </summary>
    [XmlRoot("ActiDiscoveryConfig")]
    public class ActiDiscoveryConfig
    {
        /// <summary>
        /// When the object is read through XmlSerializer, it is built by this constructor, so
        /// elements absent from the XML keep these defaults.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ActiDiscoveryConfig()
        {
            // The default scan range runs from port 6000 to port 6100.
            StartPort = 6000;
            StopPort = 6100;
            // Credentials start empty rather than null, so they are written as empty elements
            // instead of being left out.
            UserName = string.Empty;
            Password = string.Empty;
            PacketPerSecond = 1000;
            IsCustomReplyPort = false;
            ReplyPort = 6006;
        }

        /// <summary>
        /// Gets or sets the start port.
        /// </summary>
        [XmlElement("StartPort")]
        public int StartPort { get; set; }

        /// <summary>
        /// Gets or sets the stop port.
        /// </summary>
        [XmlElement("StopPort")]
        public int StopPort { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [XmlElement("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the packet per second (PPS) value.
        /// This number is the number of PPS sent during ACTi discovery.
        /// </summary>
        [XmlElement("PacketPerSecond")]
        public int PacketPerSecond { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom reply port.
        /// This property is used for serialization.
        /// </summary>
        [XmlElement("IsCustomReplyPort")]
        public int IsCustomReplyPortSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom reply port.
        /// </summary>
        [XmlIgnore]
        public bool IsCustomReplyPort
        {
            // Stored as an int so the XML carries 0 or 1. Any nonzero value, for example 2, reads
            // as true, and setting it back writes 1.
            get { return IsCustomReplyPortSerializable != 0; }
            set { IsCustomReplyPortSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the reply port.
        /// </summary>
        [XmlElement("ReplyPort")]
        public int ReplyPort { get; set; }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The en ActiDiscoveryConfig instance</returns>
        public static ActiDiscoveryConfig Deserialize(String xml)
        {
            return SerializationHelper.Deserialize<ActiDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serialize this instance
        /// </summary>
        /// <returns>Xml ssettingd</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(ActiDiscoveryConfig), true);
        }
    }
}
