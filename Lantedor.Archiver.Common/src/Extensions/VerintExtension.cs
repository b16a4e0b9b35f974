/*
 * Converts the Verint extension's stored settings into legacy Omnicast XML and exposes its
 * discovery port. The constructor seeds SpecificSettings from a configuration built with the given
 * port. DiscoveryPort and ToOmnicastXml each parse SpecificSettings again on every call, so they
 * see any later change to it. ToOmnicastXml writes broadcast, multicast and unicast discovery
 * values, the VSIP port, stream display, timeout and SSL values, then appends the base class's
 * XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the Verint Vsip implementation.
    /// </summary>
    [DataContract]
    public class VerintExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{F8FCF49E-2D7A-4cf7-8315-1F133AC8AB02}");

        /// <summary>
        /// Combined with the executing assembly's directory when the SSL CA path is written.
        /// </summary>
        private const string VerintSSLCertificateFilename = "cacert-Build269.pem";
        #endregion

        #region Properties

        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Returns true if the archiver can have multiple instance of this extension.
        /// </summary>
        public override bool CanHaveMultipleInstance => true;

        /// <summary>
        /// Returns the discovery port.
        /// </summary>
        public override int DiscoveryPort => XmlVerintExtensionConfiguration.Deserialize(SpecificSettings).VsipPort;
        
        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Verint;

        #endregion

        #region Cstor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="discoveryPort">The discovery port.</param>
        public VerintExtension(int discoveryPort)
        {
            var config = new XmlVerintExtensionConfiguration(discoveryPort);
            // Stores the configuration as XML, the same string that DiscoveryPort and
            // ToOmnicastXml later parse.
            SpecificSettings = config.Serialize();
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes to Omnicast legacy XML.
        /// </summary>
        /// <returns>The XML.</returns>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            var xml = new StringBuilder();
            var writer = new OmniPersistenceXmlWriter(xml, indentLevel, indentSpaces);
            XmlVerintExtensionConfiguration verintConfig = XmlVerintExtensionConfiguration.Deserialize(SpecificSettings);

            writer.AddValue("DiscoveryBroadcastTimeout", verintConfig.BroadcastPeriod.ToString(), 0);
            // Booleans are written as "1" or "0".
            writer.AddValue("DiscoveryBroadcastEnabled", verintConfig.UseBroadcast ? "1" : "0", 0);

            writer.AddValue("DiscoveryMulticastTimeout", verintConfig.MulticastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryMulticastEnabled", verintConfig.UseMulticast ? "1" : "0", 0);

            // When IpAddress does not parse, the DiscoveryMulticastIpAddress key is left out
            // entirely.
            if (IPAddress.TryParse(verintConfig.IpAddress, out var ipAddress))
            {
                writer.AddValue("DiscoveryMulticastIpAddress", BitConverter.ToInt32(ipAddress.GetAddressBytes().Reverse().ToArray(), 0).ToString(), 0);
            }

            writer.AddValue("DiscoveryUnicastTimeout", verintConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", verintConfig.UnicastPeriodUnit.ToString(), 0);
            // VsipPort is written under both DiscoveryPort and CommandPort.
            writer.AddValue("DiscoveryPort", verintConfig.VsipPort.ToString(), 0);

            writer.AddValue("CommandPort", verintConfig.VsipPort.ToString(), 0);

            writer.AddValue("ShowSecondEncoder", verintConfig.ShowStreamsAsSeperateCameras ? "1" : "0", 0);

            // One TransactionTimeout fills all three timeout keys.
            writer.AddValue("Timeout1", verintConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", verintConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", verintConfig.TransactionTimeout.ToString(), 0);

            writer.AddValue("SSLEnable", verintConfig.SslEnforce ? "1" : "0", 0);
            writer.AddValue("SSLPasskey", verintConfig.SslPassword, 0);
            var executingAssemblyPath = Assembly.GetExecutingAssembly().Location;
            // Location can be empty for an assembly with no file path, and GetDirectoryName
            // returns null for a root path; both cases give an empty directory.
            var executingAssemblyDirectory = string.IsNullOrEmpty(executingAssemblyPath) ? string.Empty : Path.GetDirectoryName(executingAssemblyPath) ?? string.Empty;
            // With an empty directory, Path.Combine returns only the file name, a relative path.
            writer.AddValue("SSLCAFilename", Path.Combine(executingAssemblyDirectory, VerintSSLCertificateFilename), 0);
            
            // The base XML follows the extension values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }
        #endregion
    }
}
