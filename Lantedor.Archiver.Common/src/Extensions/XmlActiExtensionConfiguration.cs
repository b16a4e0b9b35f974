using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Class to format ACTi extension configuration in XML
    /// </summary>
    [Serializable]
    [XmlRoot("XmlActiExtensionConfiguration")]
    public sealed class XmlActiExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        #region Fields

        /// <summary>
        /// Backing field so the setter can keep the reply port in step.
        /// </summary>
        private int m_discoveryPort;
        #endregion

        #region Properties

        /// <summary>
        /// The broadcast period
        /// </summary>
        [XmlElement("BroadcastPeriod")]
        public int BroadcastPeriod { get; set; }

        /// <summary>
        /// The default ACTi password
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// The default ACTi username
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// The discovery port
        /// </summary>
        [XmlElement("DiscoveryPort")]
        public override int DiscoveryPort
        {
            get { return m_discoveryPort; }
            set
            {
                m_discoveryPort = value;
                // Every assignment resets the reply port to port + 1, e.g. 6005 gives 6006.
                // XmlSerializer sets elements in document order, so a stored DiscoveryReplyPort
                // survives only if it comes after DiscoveryPort.
                DiscoveryReplyPort = value + 1;
            }
        }

        /// <summary>
        /// The discovery reply port
        /// </summary>
        [XmlElement("DiscoveryReplyPort")]
        public int DiscoveryReplyPort { get; set; }

        /// <summary>
        /// The transaction timeout
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// The unicast period
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// The unicast period unit
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// Use broadcast
        /// </summary>
        [XmlElement("UseBroadcast")]
        public bool UseBroadcast { get; set; }

        /// <summary>
        /// Element used for forward and backward compatibility. It gets
        /// the xml nodes that we don't know about during deserialization.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        public XmlActiExtensionConfiguration()
        {
            BroadcastPeriod = 1;
            // The setter already makes the reply port 6006; the next line sets the same value.
            DiscoveryPort = 6005;
            DiscoveryReplyPort = 6006;
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            // The enum's zero value.
            UnicastPeriodUnit = default(UnicastPeriodUnits);
            UseBroadcast = false;
        }

        /// <summary>
        /// Specialized constructor
        /// </summary>
        /// <param name="discoveryPort">Port to use to do discovery</param>
        public XmlActiExtensionConfiguration(int discoveryPort) : this()
        {
            // Runs after this(), replacing the 6005/6006 defaults; the next line repeats what the
            // setter already did.
            DiscoveryPort = discoveryPort;
            DiscoveryReplyPort = discoveryPort + 1;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Deserialize from xml.
        /// </summary>
        /// <param name="sXml">Xml to deserialize</param>
        /// <returns>ACTi extension configuration object</returns>
        public static XmlActiExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and gives defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlActiExtensionConfiguration));
                try
                {
                    using (var reader = new StringReader(sXml))
                    {
                        // Elements this class does not know are kept in Compatibility and written
                        // back on Serialize.
                        return serializer.Deserialize(reader) as XmlActiExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                    // Silent catch and default to the rest
                }
            }

            // Reached on empty input and on any parse failure, so callers get a default instance
            // instead of an exception.
            return new XmlActiExtensionConfiguration();
        }

        /// <summary>
        /// Serialize the instance to an xml string.
        /// </summary>
        /// <returns>Returns the serialized xml string</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlActiExtensionConfiguration));
        }
        #endregion
    }
}
