using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

// ReSharper disable InconsistentNaming

// ReSharper disable once CheckNamespace
namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides implementation for the Lantedor archiver extension.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlLantedorExtensionConfiguration")]
    public sealed class XmlLantedorExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public XmlLantedorExtensionConfiguration()
        {
            // XmlSerializer runs this constructor before reading, so each value here stays in
            // effect when its element is missing from the stored XML. These are also what an empty
            // or failed Deserialize returns.
            TransactionTimeout = 15;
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
        /// Gets or sets the default user name of the video units.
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
        /// Gets or sets the default https port for all the Lantedor cameras managed by this archiver.
        /// </summary>
        [XmlElement("DefaultHttpsPort")]
        public int DefaultHttpsPort { get; set; }

        /// <summary>
        /// Catches any element with no matching property, so settings unknown to this class are
        /// written back by Serialize instead of being lost on a round trip.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
        
        /// <summary>
        /// Serializes this instance into XML.
        /// </summary>
        /// <returns>Returns a string containing the XML representation of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlLantedorExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes a XML string into a instance of this class.
        /// </summary>
        /// <param name="sXml">The XML string that will be decoded to this instance.</param>
        /// <returns>The deserialized instance.</returns>
        public static XmlLantedorExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and yields the defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlLantedorExtensionConfiguration));
                try
                {
                    using (var readerLocal = new System.IO.StringReader(sXml))
                    {
                        // Malformed XML, a different root name, non-numeric text in an int element
                        // or an unknown UnicastPeriodUnit name all throw here. The catch below
                        // turns every such failure into a full set of defaults, discarding fields
                        // that did parse.
                        return serializer.Deserialize(readerLocal) as XmlLantedorExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            return new XmlLantedorExtensionConfiguration();
        }
    }
}
