using System.Xml;
using System.Xml.Serialization;

using Lantedor.VideoSurveillance.Common.Enumerations;
namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Configuration class for the Vivotek extension
    /// </summary>
    [System.Serializable]
    [XmlRoot("XmlVivotekExtensionConfiguration")]
    public sealed class XmlVivotekExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        /// <summary>
        /// Serializes the configuration to an xml string
        /// </summary>
        public string Serialize()
        {
            return Lantedor.Serialization.SerializationHelper.SerializeToCompactXml(this, typeof(XmlVivotekExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserializes the configuration from an xml string
        /// </summary>
        public static new XmlVivotekExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and yields a default instance.
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(XmlVivotekExtensionConfiguration));
                // Any failure is swallowed and the defaults are returned, including a different
                // root element. A bad setting string therefore never throws here.
                try
                {
                    using (System.IO.StringReader sr = new System.IO.StringReader(sXml))
                    {
                        return xmlSer.Deserialize(sr) as XmlVivotekExtensionConfiguration;
                    }
                }
                catch (System.Exception)
                {
                    // return initial if failed
                }
            }
            return new XmlVivotekExtensionConfiguration();
        }

        /// <summary>
        /// Initializes a new instance of the XmlVivotekExtensionConfiguration class.
        /// </summary>
        public XmlVivotekExtensionConfiguration()
        {
            // XmlSerializer builds instances through this constructor, so missing elements keep
            // these values. DefaultUsername and DefaultPassword stay null; a null string is left
            // out of the XML and comes back null.
            TransactionTimeout = 10;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
        }

        /// <summary>
        /// Transaction timeout setting for disco supervision connections, in seconds
        /// </summary>
        [System.Xml.Serialization.XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// Password used to talk to the vivotek camera.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Username used to talk to the vivotek camera.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }


        /// <summary>
        /// Gets or sets the period of time between each unicast discovery.
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the unit in which the unicast discovery period is defined.
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
