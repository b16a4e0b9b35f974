using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the IQEye archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlIQEyeExtensionConfiguration")]
    public sealed class XmlIQEyeExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XmlIQEyeExtensionConfiguration()
        {
            // XmlSerializer runs this constructor before reading, so these values remain for any
            // element absent from the stored XML.
            TransactionTimeout = 10;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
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
        /// Collects elements with no matching property. Serialize writes them back, so settings
        /// this class does not model survive a round trip.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlIQEyeExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlIQEyeExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty settings skip parsing and return the defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                // The XmlSerializer(Type) constructor reuses its generated serializer for this
                // type, so creating one per call does not regenerate code.
                var serializer = new XmlSerializer(typeof(XmlIQEyeExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Any exception, such as malformed XML or an unknown unit name, discards
                        // the whole document and yields defaults.
                        return serializer.Deserialize(readerLocal) as XmlIQEyeExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            return new XmlIQEyeExtensionConfiguration();
        }
    }
}
