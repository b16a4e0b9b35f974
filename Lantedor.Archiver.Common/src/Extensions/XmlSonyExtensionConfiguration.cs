using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the Sony archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlSonyExtensionConfiguration")]
    public sealed class XmlSonyExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public XmlSonyExtensionConfiguration()
        {
            // XmlSerializer runs this constructor before reading, so these values stay for
            // elements absent from the stored XML. UseHttps keeps the bool default of false.
            TransactionTimeout = 35;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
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
        /// Elements that match no property are held here and written back by Serialize, so settings
        /// unknown to this class survive a round trip.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlSonyExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlSonyExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty settings give defaults without parsing.
            if (!string.IsNullOrEmpty(sXml))
            {
                // The XmlSerializer(Type) constructor caches the generated serializer per type, so
                // building one on each call does not repeat code generation.
                var serializer = new XmlSerializer(typeof(XmlSonyExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Malformed XML, a different root, non-numeric numbers or an unknown unit
                        // name all throw. The catch discards everything parsed, and defaults are
                        // returned.
                        return serializer.Deserialize(readerLocal) as XmlSonyExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            return new XmlSonyExtensionConfiguration();
        }
    }
}
