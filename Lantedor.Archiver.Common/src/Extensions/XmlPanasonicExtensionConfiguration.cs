using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the Panasonic archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlPanasonicExtensionConfiguration")]
    public sealed class XmlPanasonicExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XmlPanasonicExtensionConfiguration()
        {
            // XmlSerializer runs this constructor before reading, so these values survive for any
            // element missing from the stored XML. A failed parse returns exactly this set.
            TcpPort = 1818;
            TransactionTimeout = 10;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
            UseHttps = false;
            DefaultHttpsPort = 443;
        }

        /// <summary>
        /// Gets or sets the transaction timeout (Sec).
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the default password of the video units.
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Gets or sets the default username of the video units.
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the video units should be contacted through Https.
        /// </summary>
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }

        /// <summary>
        /// Gets or sets the dedicated listening port for Https.
        /// </summary>
        [XmlElement("DefaultHttpsPort")]
        public int DefaultHttpsPort { get; set; }

        /// <summary>
        /// Gets or sets the unicast period.
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the unicast time unit.
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// Gets or sets the TCP Port.
        /// </summary>
        [XmlElement("TcpPort")]
        public int TcpPort { get; set; }

        /// <summary>
        /// Elements with no matching property are captured here and emitted again by Serialize, so
        /// settings this class does not model are not dropped.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlPanasonicExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlPanasonicExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input returns defaults without parsing.
            if (!string.IsNullOrEmpty(sXml))
            {
                // XmlSerializer(Type) caches its generated serializer, so constructing one per
                // call does not regenerate code.
                var serializer = new XmlSerializer(typeof(XmlPanasonicExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Malformed XML, a different root, non-numeric port text or an unknown
                        // unit name all throw. The catch below discards the whole document in
                        // favour of defaults.
                        return serializer.Deserialize(readerLocal) as XmlPanasonicExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Callers never get null from this method.
            return new XmlPanasonicExtensionConfiguration();
        }
    }
}
