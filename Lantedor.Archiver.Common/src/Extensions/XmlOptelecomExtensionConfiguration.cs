using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the Optelecom M archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlOptelecomExtensionConfiguration")]
    public sealed class XmlOptelecomExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XmlOptelecomExtensionConfiguration()
        {
            // These apply to any element missing from the stored XML, since XmlSerializer runs
            // this constructor first. UseHttps is left false.
            TransactionTimeout = 15;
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
        /// Gets or sets a value indicating whether the connectiion should be done via https
        /// </summary>
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }

        /// <summary>
        /// Unknown elements land here and are written back by Serialize, so settings this class
        /// does not model are preserved.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlOptelecomExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlOptelecomExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty settings bypass parsing and give defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlOptelecomExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Malformed XML, a different root element, non-numeric numbers or an
                        // unknown unit name all throw. The empty catch turns any of them into a
                        // fresh default instance, losing every stored value.
                        return serializer.Deserialize(readerLocal) as XmlOptelecomExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached both for empty input and after any failure, so callers never receive null.
            return new XmlOptelecomExtensionConfiguration();
        }
    }
}
