/*
 * Maps a capability XML document with root AddUnitActiveXXmlCaps onto flags and numbers through
 * XmlSerializer. Each capability flag is stored in a hidden int property bound to a short element
 * name such as IPAddress or SSL. It is read through a bool wrapper that treats any nonzero value
 * as true and writes 1 or 0. The uint members that follow are plain numbers read as they stand,
 * and unknown elements are kept in Compatibility.
 */
namespace Lantedor.Archiver.Common.CamFiles
{
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    [XmlRoot("AddUnitActiveXXmlCaps")]
    public class AddUnitActiveXXmlCaps
    {
        /// <summary>
        /// There is no constructor, so a document that omits IPAddress leaves the int at 0 and
        /// IP_ADDRESS_SUPPORTED false; the same holds for every flag here.
        /// </summary>
        [XmlElement("IPAddress")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IP_ADDRESS_SUPPORTEDSerializable { get; set; }

        /// <summary>
        /// For example, IPAddress values of 1 or -3 both read as true, and setting this bool to
        /// false stores 0 for the next serialization.
        /// </summary>
        [XmlIgnore]
        public bool IP_ADDRESS_SUPPORTED
        {
            get { return (IP_ADDRESS_SUPPORTEDSerializable != 0); }
            set { IP_ADDRESS_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("IPRange")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IP_RANGE_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool IP_RANGE_SUPPORTED
        {
            get { return (IP_RANGE_SUPPORTEDSerializable != 0); }
            set { IP_RANGE_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// The flag elements are ints, so text such as true in one of them does not parse and
        /// deserialization fails.
        /// </summary>
        [XmlElement("CmdPort")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int COMMAND_PORT_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool COMMAND_PORT_SUPPORTED
        {
            get { return (COMMAND_PORT_SUPPORTEDSerializable != 0); }
            set { COMMAND_PORT_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("CmdPortRange")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int COMMAND_PORT_RANGE_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool COMMAND_PORT_RANGE_SUPPORTED
        {
            get { return (COMMAND_PORT_RANGE_SUPPORTEDSerializable != 0); }
            set { COMMAND_PORT_RANGE_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("DiscPort")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DISCOVERY_PORT_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool DISCOVERY_PORT_SUPPORTED
        {
            get { return (DISCOVERY_PORT_SUPPORTEDSerializable != 0); }
            set { DISCOVERY_PORT_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("SSL")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SSL_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool SSL_SUPPORTED
        {
            get { return (SSL_SUPPORTEDSerializable != 0); }
            set { SSL_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("DefCredentials")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CREDENTIALS_DEFAULT_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool CREDENTIALS_DEFAULT_SUPPORTED
        {
            get { return (CREDENTIALS_DEFAULT_SUPPORTEDSerializable != 0); }
            set { CREDENTIALS_DEFAULT_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("Username")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CREDENTIALS_USERNAME_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool CREDENTIALS_USERNAME_SUPPORTED
        {
            get { return (CREDENTIALS_USERNAME_SUPPORTEDSerializable != 0); }
            set { CREDENTIALS_USERNAME_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        [XmlElement("Password")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CREDENTIALS_PASSWORD_SUPPORTEDSerializable { get; set; }

        [XmlIgnore]
        public bool CREDENTIALS_PASSWORD_SUPPORTED
        {
            get { return (CREDENTIALS_PASSWORD_SUPPORTEDSerializable != 0); }
            set { CREDENTIALS_PASSWORD_SUPPORTEDSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// The uint elements below reject negative numbers when read. No code here links them to
        /// the flag beside them, so a value such as CmdPortDef is kept even when CmdPort is 0.
        /// </summary>
        [XmlElement("CmdPortStrId")]
        public uint COMMAND_PORT_NAME_RESOURCEID { get; set; }

        [XmlElement("CmdPortDef")]
        public uint COMMAND_PORT_DEFAULT_VALUE { get; set; }

        [XmlElement("DiscPortStrId")]
        public uint DISCOVERY_PORT_NAME_RESOURCEID { get; set; }

        [XmlElement("DiscPortDef")]
        public uint DISCOVERY_PORT_DEFAULT_VALUE { get; set; }

        [XmlElement("SSLStrId")]
        public uint SSL_NAME_RESOURCEID { get; set; }

        /// <summary>
        /// XmlSerializer collects every element not mapped above into this array and writes them
        /// back when the object is serialized again, so unknown elements survive a read and write.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
