/*
 * Turns the GEMpeg4 unit settings, stored as XML in SpecificSettings, into the driver's ordered
 * name/value output. The constructor stores a configuration built around a chosen discovery port.
 * DiscoveryPort and ToOmnicastXml both parse that XML back through
 * XmlGeMpeg4ExtensionConfiguration on every call. The discovery port kept in each instance's
 * settings is what lets several instances exist side by side.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// This extension is used to configure a GEMpeg4 unit
    /// </summary>
    [DataContract]
    public class GEMpeg4Extension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the GEMpeg4 driver
        /// Value : {1D5EE881-6AF1-457b-BBB1-328814855453}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{1D5EE881-6AF1-457b-BBB1-328814855453}");
        /// <summary>
        /// Public extension id that is used in the code.
        /// </summary>
        public static Guid ExtensionId
        {
            get { return ExtensionGuid; }
        }
        ///<inheritdoc/>
        public override bool CanHaveMultipleInstance
        {
            // Allows several instances; each one carries its own discovery port inside
            // SpecificSettings.
            get { return true; }
        }
        ///<inheritdoc/>
        public override int DiscoveryPort
        {
            // Parses the stored XML on every read. Missing or unreadable settings give the default
            // of 8092.
            get { return XmlGeMpeg4ExtensionConfiguration.Deserialize(SpecificSettings).DiscoveryPort; }
        }
        /// <summary>
        /// Gets the type of the video unit.
        /// </summary>
        /// <value>The type of the extension.</value>
        public override OmnicastExtensionType ExtensionType
        {
            get { return OmnicastExtensionType.GE; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GEMpeg4Extension"/> class.
        /// Discovery port must be unique if you have multiple drivers on the same machine
        /// </summary>
        /// <param name="discoveryPort">Discovery port.</param>
        public GEMpeg4Extension(int discoveryPort)
        {
            // Only the discovery port is taken from the argument. The command port stays 1024 and
            // the timeout stays 5, and the serialized XML becomes the settings that later reads
            // parse.
            XmlGeMpeg4ExtensionConfiguration Configuration = new XmlGeMpeg4ExtensionConfiguration(discoveryPort);
            SpecificSettings = Configuration.Serialize();
        }

        /// <inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            // Unreadable or empty settings yield defaults: broadcast off with a period of 1,
            // command port 1024 and timeout 5.
            XmlGeMpeg4ExtensionConfiguration Configuration = XmlGeMpeg4ExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("DiscoveryBroadcastTimeout", Configuration.BroadcastPeriod.ToString(), (uint)0);
            // The flag is written as "1" or "0".
            writer.AddValue("DiscoveryBroadcastEnabled", Configuration.UseBroadcast ? "1" : "0", (uint)0);
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            // Only a password is written here, taken as stored; it is null when the XML has no
            // DefaultPassword element.
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            // Here the real discovery port from the settings is written, not a constant, followed
            // by the command port.
            writer.AddValue("DiscoveryPort", Configuration.DiscoveryPort.ToString(), (uint)0);
            writer.AddValue("CommandPort", Configuration.CommandPort.ToString(), (uint)0);
            // The same TransactionTimeout fills all three timeout slots; the default of 5 is
            // written three times.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            // The base class output comes after the driver values.
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }

    }

    /// <summary>
    /// Holds the GEMpeg4 settings. XmlSerializer builds the object with the parameterless
    /// constructor and then overwrites only the elements that are present, so omitted ones keep
    /// their defaults.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("XmlGeMpeg4ExtensionConfiguration")]
    public sealed class XmlGeMpeg4ExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set;  }
        [XmlElement("CommandPort")]
        public int CommandPort { get; set; }
        [XmlElement("DiscoveryPort")]
        public  override int DiscoveryPort { get; set; }
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }
        [XmlElement("UseBroadcast")]
        public bool UseBroadcast { get; set; }
        [XmlElement("BroadcastPeriod")]
        public int BroadcastPeriod { get; set; }
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Child elements with no matching property are kept here on read and written back by
        /// Serialize.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC
        
        public XmlGeMpeg4ExtensionConfiguration()
        {
            CommandPort = 1024;
            DiscoveryPort = 8092;
            TransactionTimeout = 5;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Second;
            UseBroadcast = false;
            BroadcastPeriod = 1;
        }

        public XmlGeMpeg4ExtensionConfiguration(int discoveryPort)
            : this()
        {
            // Unlike the GECam+IP configuration, no reply port is derived; the other defaults from
            // the chained constructor stay unchanged.
            DiscoveryPort = discoveryPort;
        }

        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGeMpeg4ExtensionConfiguration), true);
        }

        /// <summary>
        /// Null or empty input, or input that makes XmlSerializer throw, results in a new default
        /// instance.
        /// </summary>
        public static XmlGeMpeg4ExtensionConfiguration Deserialize(string sXml)
        {
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGeMpeg4ExtensionConfiguration));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGeMpeg4ExtensionConfiguration;
                    }
                }
                catch(Exception)
                {
                }
            }
            return new XmlGeMpeg4ExtensionConfiguration();
        }
    }
}
