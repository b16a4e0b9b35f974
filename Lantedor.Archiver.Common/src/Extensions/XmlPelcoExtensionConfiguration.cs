using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the Pelco archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlPelcoExtensionConfiguration")]
    public sealed class XmlPelcoExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Constructor with default members values
        /// </summary>
        public XmlPelcoExtensionConfiguration()
        {
            // XmlSerializer calls this constructor before reading, so each value here stays in
            // effect when its element is absent from the stored XML.
            TransactionTimeout = 35;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
        }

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
        /// Gets or sets the transaction timeout (Sec).
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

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
        /// Keeps elements with no matching property so that Serialize writes them back instead of
        /// dropping them.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlPelcoExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlPelcoExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty settings skip parsing.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlPelcoExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Any failure, such as malformed XML, a wrong root name or an unknown unit
                        // name, is swallowed below and yields a full default instance.
                        return serializer.Deserialize(readerLocal) as XmlPelcoExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            // This is the result for both empty input and failures, so it is never null.
            return new XmlPelcoExtensionConfiguration();
        }
    }
}
