using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Class to format Arecont extension configuration in XML
    /// </summary>
    [Serializable]
    [XmlRoot("XmlArecontExtensionConfiguration")]
    public sealed class XmlArecontExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        #region Properties

        /// <summary>
        /// The transaction timeout value.
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// The default Arecont password
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// The default Arecont username
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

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
        public XmlArecontExtensionConfiguration()
        {
            // Credentials are left null here, so they stay unset until read from XML or assigned.
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            // The enum's zero value.
            UnicastPeriodUnit = default(UnicastPeriodUnits);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Serialize the instance to an xml string.
        /// </summary>
        /// <returns>Returns the serialized xml string</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlArecontExtensionConfiguration));
        }

        /// <summary>
        /// Deserialize from xml.
        /// </summary>
        /// <param name="sXml">Xml to deserialize</param>
        /// <returns>Arecont extension configuration object</returns>
        public static XmlArecontExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and gives defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                var serializer = new XmlSerializer(typeof(XmlArecontExtensionConfiguration));
                try
                {
                    using (var reader = new StringReader(sXml))
                    {
                        // Elements not known to this class land in Compatibility and are written
                        // back on Serialize. DiscoveryPort is inherited without override, so it
                        // reads 0 whatever the XML holds.
                        return serializer.Deserialize(reader) as XmlArecontExtensionConfiguration;
                    }
                }
                catch (Exception)
                {
                    // Silent catch and default to the rest
                }
            }

            // Reached on empty input and on any parse failure, so callers get defaults rather than
            // an exception.
            return new XmlArecontExtensionConfiguration();
        }
        #endregion
    }
}
