using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing Axis Discovery configuration.
    /// </summary>
    [XmlRoot("AxisDiscoveryConfig")]
    public class AxisDiscoveryConfig
    {
        /// <summary>
        /// Both ports are kept whatever UseHttps holds. The defaults are the standard HTTP and
        /// HTTPS ports.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public AxisDiscoveryConfig()
        {
            Port = 80;
            SecureHttpPort = 443;
            // Empty rather than null, so the credentials are written as empty elements instead of
            // being left out.
            UserName = string.Empty;
            Password = string.Empty;
            UseHttps = false;
        }

        /// <summary>
        /// Gets or sets the HTTP port.
        /// </summary>
        [XmlElement("Port")]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the HTTPS port.
        /// </summary>
        [XmlElement("SecureHttpPort")]
        public int SecureHttpPort { get; set; }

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
        /// Gets or sets UseHttpsSerializable.
        /// </summary>
        [XmlElement("UseHttps")]
        public int UseHttpsSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use HTTPS].
        /// </summary>
        [XmlIgnore]
        public bool UseHttps
        {
            // Stored as an int so the XML carries 0 or 1. Any nonzero value, for example 2, reads
            // as true and is written back as 1 once set.
            get { return UseHttpsSerializable != 0; }
            set { UseHttpsSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The AxisDiscoveryConfig instance.</returns>
        public static new AxisDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<AxisDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(AxisDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
