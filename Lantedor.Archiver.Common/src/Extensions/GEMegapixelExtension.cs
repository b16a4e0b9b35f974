/*
 * Turns the GEMegapixel unit settings, stored as XML in SpecificSettings, into the driver's
 * ordered name/value output. XmlGeMegapixelExtensionConfiguration carries those settings through
 * XmlSerializer and supplies defaults for any element that is missing. ToOmnicastXml parses the
 * settings again on every call, writes the values in a fixed order and appends the base class
 * output last.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// This extension is used to configure a GEMegapix unit
    /// </summary>
    [DataContract]
    public class GEMegapixelExtension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the GEMegapixel driver
        /// Value : {63D04A6C-16A5-499f-A92F-91A71964CA5B}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{63D04A6C-16A5-499f-A92F-91A71964CA5B}");
        /// <summary>
        /// Public extension id that is used in the code.
        /// </summary>
        public static Guid ExtensionId
        {
            get { return ExtensionGuid; }
        }
        ///<inheritdoc/>
        public override OmnicastExtensionType ExtensionType
        {
            get { return OmnicastExtensionType.GEMegapixel; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GEMegapixelExtension"/> class.
        /// The parameterless constructor is needed to ensure correct deserialization. Even if it is empty, it is needed.
        /// </summary>
        public GEMegapixelExtension()
        {
            // Gives every instance, including one created by a deserializer, the fixed id that
            // ExtensionId returns.
            OmnicastGuid = ExtensionGuid;
        }

        ///<inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            // When SpecificSettings is null, empty or unreadable, a default configuration is used
            // instead, so the timeouts below come out as 15.
            XmlGeMegapixelExtensionConfiguration Configuration = XmlGeMegapixelExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            // Enum ToString yields the member name, so the default writes "Second".
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            // The credentials have no constructor default and are null unless the stored XML
            // contains them.
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            writer.AddValue("Username", Configuration.DefaultUsername, (uint)1);
            // The discovery port is the literal "0"; this configuration type has no discovery port
            // property.
            writer.AddValue("DiscoveryPort", "0", (uint)0);
            // The single TransactionTimeout value is copied into Timeout1, Timeout2 and Timeout3.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            // The base class output is added after the driver values.
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }
    }

    /// <summary>
    /// Because XmlSerializer runs this constructor before it reads elements, stored XML that lacks
    /// TransactionTimeout or UnicastPeriod keeps 15 and 1.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("XmlGeMegapixelExtensionConfiguration")]
    public sealed class XmlGeMegapixelExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// Unknown child elements land here when reading and are written back by Serialize, so they
        /// survive a round trip.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC
        
        public XmlGeMegapixelExtensionConfiguration()
        {
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Second;
        }
        
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGeMegapixelExtensionConfiguration), true);
        }

        /// <summary>
        /// Returns a new default instance for null or empty input and for any input on which
        /// XmlSerializer throws.
        /// </summary>
        public static XmlGeMegapixelExtensionConfiguration Deserialize(string sXml)
        {
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGeMegapixelExtensionConfiguration));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGeMegapixelExtensionConfiguration;
                    }
                }
                catch(Exception)
                {
                }
            }
            return new XmlGeMegapixelExtensionConfiguration();
        }

    }
}
