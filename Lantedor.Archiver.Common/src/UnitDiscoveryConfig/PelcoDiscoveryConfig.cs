using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class for representing discovery configuration for Pelco.
    /// </summary>
    /// <remarks>
    /// This driver is hosted by the Generic Plus driver.
    /// </remarks>
    [XmlRoot("PelcoDiscoveryConfig")]
    public class PelcoDiscoveryConfig
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PelcoDiscoveryConfig()
        {
            // Both start empty rather than null, so a fresh instance writes empty elements instead
            // of leaving them out.
            Username = string.Empty;
            // Only the encrypted form of the password is held here. Nothing in this class encrypts
            // or decrypts it.
            EncryptedPassword = string.Empty;
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [XmlElement("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the encrypted password.
        /// </summary>
        [XmlElement("EncryptedPassword")]
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The PelcoDiscoveryConfig instance.</returns>
        public static new PelcoDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<PelcoDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(PelcoDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
