using System.Xml;

using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Configuration class for the Verint extension
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot("XmlVerintExtensionConfiguration")]
    public sealed class XmlVerintExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [System.Xml.Serialization.XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the VSIP port used. Matching the Verint cameras default port value is mandatory.
        /// </summary>
        [System.Xml.Serialization.XmlElement("VsipPort")]
        public int VsipPort { get; set; }

        /// <summary>
        /// DiscoveryPort has no storage of its own. It reads and writes VsipPort, so a value given
        /// under either element name ends up in the same field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DiscoveryPort")]
        public override int DiscoveryPort { get => VsipPort; set => VsipPort = value; }

        [System.Xml.Serialization.XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        [System.Xml.Serialization.XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        [System.Xml.Serialization.XmlElement("UseMulticast")]
        public bool UseMulticast { get; set; }

        [System.Xml.Serialization.XmlElement("MulticastPeriod")]
        public int MulticastPeriod { get; set; }

        [System.Xml.Serialization.XmlElement("IpAddress")]
        public string IpAddress { get; set; }

        [System.Xml.Serialization.XmlElement("UseBroadcast")]
        public bool UseBroadcast { get; set; }

        [System.Xml.Serialization.XmlElement("BroadcastPeriod")]
        public int BroadcastPeriod { get; set; }

        [System.Xml.Serialization.XmlElement("ShowStreamsAsSeperateCameras")]
        public bool ShowStreamsAsSeperateCameras { get; set; }

        [System.Xml.Serialization.XmlElement("SslPassword")]
        public string SslPassword { get; set; }

        [System.Xml.Serialization.XmlElement("SslEnforce")]
        public bool SslEnforce { get; set; }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Initializes a new instance of the XmlVerintExtensionConfiguration class.
        /// </summary>
        public XmlVerintExtensionConfiguration()
        {
            // XmlSerializer builds the object through this constructor, so any element missing
            // from the XML keeps the value set here.
            VsipPort = 5510;
            TransactionTimeout = 5;

            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;

            UseBroadcast = false;
            BroadcastPeriod = 1;

            UseMulticast = false;
            MulticastPeriod = 1;
            IpAddress = "224.16.32.1";

            SslEnforce = false;
        }

        /// <summary>
        /// Initializes a new instance of the XmlVerintExtensionConfiguration class.
        /// </summary>
        public XmlVerintExtensionConfiguration(int discoveryPort)
            : this()
        {
            // This runs after this(), so the given port replaces the 5510 default and every other
            // default stays. DiscoveryPort follows the same value.
            VsipPort = discoveryPort;
        }

        /// <summary>
        /// Serializes the configuration to an xml string
        /// </summary>
        public string Serialize()
        {
            return Lantedor.Serialization.SerializationHelper.SerializeToCompactXml(this, typeof(XmlVerintExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes the configuration from an xml string
        /// </summary>
        public static XmlVerintExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and yields a default instance.
            if (!string.IsNullOrEmpty(sXml))
            {
                System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(XmlVerintExtensionConfiguration));
                // Any parse failure is swallowed, including a root element other than
                // XmlVerintExtensionConfiguration. Callers therefore always get an instance and
                // cannot tell bad XML from absent XML.
                try
                {
                    using (System.IO.StringReader sr = new System.IO.StringReader(sXml))
                    {
                        return xmlSer.Deserialize(sr) as XmlVerintExtensionConfiguration;
                    }
                }
                catch (System.Exception)
                {
                    // return initial if failed
                }
            }
            return new XmlVerintExtensionConfiguration();
        }
    }
}
