using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Class to format AutoVu extension configuration in XML
    /// </summary>
    [Serializable]
    [XmlRoot("XmlAutoVuExtensionConfiguration")]
    public sealed class XmlAutoVuExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        #region Properties

        /// <summary>
        /// The default AutoVu password
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// The default AutoVu username
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// The transaction timeout value.
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// The unicast period value.
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// The unicast period units values
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// The discovery use https protocol flag
        /// </summary>
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }

        /// <summary>
        /// The default https port.
        /// </summary>
        [XmlElement("DefaultHttpsPort")]
        public int DefaultHttpsPort { get; set; }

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
        public XmlAutoVuExtensionConfiguration()
        {
            // UseHttps, DefaultHttpsPort and the credentials are not set here, so they start as
            // false, 0 and null.
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            // The enum's zero value.
            UnicastPeriodUnit = default(UnicastPeriodUnits);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Deserialize from xml.
        /// </summary>
        /// <param name="sXml">Xml to deserialize</param>
        /// <returns>AutoVu extension configuration object</returns>
        public static XmlAutoVuExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and gives defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlAutoVuExtensionConfiguration));
                try
                {
                    using (var reader = new StringReader(sXml))
                    {
                        // Elements not known to this class land in Compatibility and are written
                        // back on Serialize. DiscoveryPort is inherited without override, so it
                        // reads 0 whatever the XML holds.
                        return serializer.Deserialize(reader) as XmlAutoVuExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                    // Silent catch and default to the rest  
                }
            }

            // Reached on empty input and on any parse failure, so callers get defaults rather than
            // an exception.
            return new XmlAutoVuExtensionConfiguration();
        }

        /// <summary>
        /// Serialize the instance to an xml string.
        /// </summary>
        /// <returns>Returns the serialized xml string</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlAutoVuExtensionConfiguration));
        }
        #endregion
    }
}
