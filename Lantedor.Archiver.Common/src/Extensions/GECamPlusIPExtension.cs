/*
 * Turns the GECam+IP unit settings, stored as XML in SpecificSettings, into the driver's ordered
 * name/value output. The constructor seeds SpecificSettings from a chosen discovery port.
 * DiscoveryPort and ToOmnicastXml then parse that XML back through
 * XmlGeCamPlusIPExtensionConfiguration on each call. Because the settings carry their own
 * discovery port, several instances can be told apart by it.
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
    /// This extension is used to configure a GECam+IP unit
    /// </summary>
    [DataContract]
    public class GECamPlusIPExtension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the GECam+IP driver
        /// Value : {B0E9A6E3-83BA-443a-8DE9-9B752EDAA5EF}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{B0E9A6E3-83BA-443a-8DE9-9B752EDAA5EF}");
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
            get { return OmnicastExtensionType.GECamPlusIP; }
        }
        ///<inheritdoc/>
        public override bool CanHaveMultipleInstance
        {
            // Allows more than one instance; the discovery port held in each instance's settings
            // is the value that separates them.
            get { return true; }
        }
        ///<inheritdoc/>
        public override int DiscoveryPort
        {
            // Parses SpecificSettings on every read. If the XML is missing or unreadable, the
            // configuration defaults apply and 6005 comes back.
            get { return XmlGeCamPlusIPExtensionConfiguration.Deserialize(SpecificSettings).DiscoveryPort; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GECamPlusIPExtension"/> class.
        /// Discovery port must be unique if you have multiple drivers on the same machine
        /// </summary>
        /// <param name="discoveryPort">Discovery port.</param>
        public GECamPlusIPExtension(int discoveryPort)
        {
            // Starts from the configuration defaults with the given port. For example, 7000 gives
            // a reply port of 7001, and the result is stored as XML so that DiscoveryPort and
            // ToOmnicastXml read the same values later.
            XmlGeCamPlusIPExtensionConfiguration Configuration = new XmlGeCamPlusIPExtensionConfiguration(discoveryPort);
            SpecificSettings = Configuration.Serialize();
        }

        ///<inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            // A settings string that fails to parse falls back to defaults, giving a broadcast
            // period of 1, broadcast off and a timeout of 15.
            XmlGeCamPlusIPExtensionConfiguration Configuration = XmlGeCamPlusIPExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("DiscoveryBroadcastTimeout", Configuration.BroadcastPeriod.ToString(), (uint)0);
            // The boolean is written as "1" or "0", not as "True" or "False".
            writer.AddValue("DiscoveryBroadcastEnabled", Configuration.UseBroadcast ? "1" : "0", (uint)0);
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            writer.AddValue("Username", Configuration.DefaultUsername, (uint)1);
            writer.AddValue("DiscoveryPort", Configuration.DiscoveryPort.ToString(), (uint)0);
            // The discovery port goes out twice, under DiscoveryPort and DiscoveryPort1, and the
            // reply port is written as DiscoveryPort2.
            writer.AddValue("DiscoveryPort1", Configuration.DiscoveryPort.ToString(), (uint)0);
            writer.AddValue("DiscoveryPort2", Configuration.DiscoveryReplyPort.ToString(), (uint)0);
            // TransactionTimeout is repeated in all three timeout slots; the default of 15 is
            // written three times.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            // The base class output follows the driver values in the returned string.
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds the GECam+IP settings. Properties set by the constructor keep those values when the
    /// stored XML omits their elements, because XmlSerializer constructs the object before it
    /// reads.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("XmlGeCamPlusIPExtensionConfiguration")]
    public sealed class XmlGeCamPlusIPExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [XmlElement("BroadcastPeriod")]
        public int BroadcastPeriod { get; set; }
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }
        [XmlElement("DiscoveryPort")]
        public override int DiscoveryPort { get; set; }
        [XmlElement("DiscoveryReplyPort")]
        public int DiscoveryReplyPort { get; set; }
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }
        [XmlElement("UseBroadcast")]
        public bool UseBroadcast { get; set; }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC

        public XmlGeCamPlusIPExtensionConfiguration()
        {
            BroadcastPeriod = 1;
            // The default pair 6005 and 6006 follows the same rule of reply port equals discovery
            // port plus one that the other constructor applies.
            DiscoveryPort = 6005;
            DiscoveryReplyPort = 6006;
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Second;
            UseBroadcast = false;
        }

        public XmlGeCamPlusIPExtensionConfiguration(int discoveryPort)
            : this()
        {
            DiscoveryPort = discoveryPort;
            // The reply port is always one above the discovery port given here; for example, 6010
            // gives 6011.
            DiscoveryReplyPort = discoveryPort + 1;
        }

        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGeCamPlusIPExtensionConfiguration), true);
        }

        /// <summary>
        /// Null or empty input, or input that XmlSerializer cannot read, gives a new default
        /// instance instead of an exception.
        /// </summary>
        public static XmlGeCamPlusIPExtensionConfiguration Deserialize(string sXml)
        {
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGeCamPlusIPExtensionConfiguration));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGeCamPlusIPExtensionConfiguration;
                    }
                }
                catch(Exception)
                { 
                }
            }
            return new XmlGeCamPlusIPExtensionConfiguration();
        }
    }
}
