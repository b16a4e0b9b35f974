/*
 * Turns the GECam+2IP unit settings, stored as XML in SpecificSettings, into the driver's ordered
 * name/value output. XmlGeCamPlus2IPExtensionConfiguration carries those settings through
 * XmlSerializer, and its constructor supplies the defaults. ToOmnicastXml parses the settings
 * again on every call, writes the driver values in a fixed order and then appends the base class
 * output.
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
    /// This extension is used to configure a GECam+2IP unit
    /// </summary>
    [DataContract]
    public class GECamPlus2IPExtension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the GECam+2IP driver
        /// Value : {740F6360-BD6C-4964-A373-97209010E214}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{740F6360-BD6C-4964-A373-97209010E214}");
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
            get { return OmnicastExtensionType.GECamPlus2IP; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GECamPlus2IPExtension"/> class.
        /// The parameterless constructor is needed to ensure correct deserialization. Even if it is empty, it is needed.
        /// </summary>
        public GECamPlus2IPExtension()
        {
            // Every instance, including one built by a deserializer through this constructor, gets
            // the fixed id that ExtensionId also returns.
            OmnicastGuid = ExtensionGuid;
        }

        ///<inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            // A null, empty or unparsable SpecificSettings gives a default configuration instead
            // of an exception, so the values below fall back to 1819 for the notification port and
            // 10 for each timeout.
            XmlGeCamPlus2IPExtensionConfiguration Configuration = XmlGeCamPlus2IPExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            // An enum's ToString gives the member name, so the default unit is written as "Second"
            // rather than as a number.
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            // The credentials come straight from the stored settings; the constructor gives them
            // no default, so they are null when the XML lacks them.
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            writer.AddValue("Username", Configuration.DefaultUsername, (uint)1);
            // Written as the constant "0"; this configuration type keeps no discovery port of its
            // own.
            writer.AddValue("DiscoveryPort", "0", (uint)0);
            writer.AddValue("TcpNotificationPort", Configuration.TcpPort.ToString(), (uint)0);
            writer.AddValue("TcpNotificationSlot", Configuration.NotificationChannel.ToString(), (uint)0);
            // One TransactionTimeout value fills all three timeout slots, so the default of 10 is
            // written three times.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }
    }

    /// <summary>
    /// XmlSerializer runs the parameterless constructor first and then overwrites only the elements
    /// that are present, so any element missing from stored XML keeps its default here.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("XmlGeCamPlus2IPExtensionConfiguration")]
    public sealed class XmlGeCamPlus2IPExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }
        [XmlElement("NotificationChannel")]
        public int NotificationChannel { get; set; }
        [XmlElement("TcpPort")]
        public int TcpPort { get; set; }
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// XmlSerializer collects every child element that has no matching property into this array
        /// and writes them out again on Serialize, so a round trip keeps them.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC
        
        public XmlGeCamPlus2IPExtensionConfiguration()
        {
            TcpPort = 1819;
            NotificationChannel = 1;
            TransactionTimeout = 10;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Second;
        }
        
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGeCamPlus2IPExtensionConfiguration), true);
        }

        /// <summary>
        /// The result is a fresh default instance both for null or empty input and for input that
        /// makes XmlSerializer throw, such as malformed XML or an unexpected root element.
        /// </summary>
        public static XmlGeCamPlus2IPExtensionConfiguration Deserialize(string sXml)
        {
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGeCamPlus2IPExtensionConfiguration));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGeCamPlus2IPExtensionConfiguration;
                    }
                }
                catch(Exception)
                {
                }
            }
            return new XmlGeCamPlus2IPExtensionConfiguration();
        }

    }
}
