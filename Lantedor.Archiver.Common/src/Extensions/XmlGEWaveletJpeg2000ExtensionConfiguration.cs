/*
 * Defines the XML-serialized settings for the GE wavelet JPEG 2000 extension; the extension stores
 * them as a string and parses that string on each ToOmnicastXml call. The constructor sets
 * defaults, Serialize produces compact XML through SerializationHelper, and Deserialize turns a
 * string back into an instance. Deserialize substitutes a default instance when the string is null
 * or empty or cannot be parsed.
 */
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// The root element name uses a capital C, unlike the class name, so stored XML must use the
    /// attribute's spelling.
    /// </summary>
    [Serializable]
    [XmlRoot("XmlGEWaveletJpeg2000ExtensionConfiguration")]
    public sealed class XmlGEWaveletJpeg2000Extensionconfiguration : XmlVideoUnitExtensionConfiguration
    {
        public XmlGEWaveletJpeg2000Extensionconfiguration()
        {
            // XmlSerializer runs this constructor before reading elements, so any element missing
            // from the input keeps these defaults.
            TransactionTimeout = 5;
            CommandPort = 1024;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Seconds;
        }

        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        [XmlElement("CommandPort")]
        public int CommandPort { get; set; }

        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }
        /// <summary>
        /// Collects elements with no matching property, so XML carrying extra elements still
        /// deserializes and keeps them on the instance.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGEWaveletJpeg2000Extensionconfiguration), true);
        }

        public static XmlGEWaveletJpeg2000Extensionconfiguration Deserialize(string sXml)
        {
            if (!(string.IsNullOrEmpty(sXml)))
            {
                XmlSerializer ser = new XmlSerializer(typeof(XmlGEWaveletJpeg2000Extensionconfiguration));
                try
                {
                    using (var reader = new System.IO.StringReader(sXml))
                    {
                        return ser.Deserialize(reader) as XmlGEWaveletJpeg2000Extensionconfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached for null or empty input and after any exception during parsing, which is
            // discarded.
            return new XmlGEWaveletJpeg2000Extensionconfiguration();
        }
    }
}
