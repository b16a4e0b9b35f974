using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Implements Axis specific settings
    /// </summary>
    [Serializable]
    [XmlRoot("XmlAxisExtensionConfiguration")]
    public sealed class XmlAxisExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets or sets to use DNS lookup (if host name used) instead of IP address
        /// </summary>
        [XmlElement("UseDNS")]
        public bool UseDNS { get; set; }

        /// <summary>
        /// Gets or sets Axis default password to use
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Gets or sets Axis default username to use
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// Gets or sets the RTSP port (used if HTTP channels unavailable)
        /// </summary>
        [XmlElement("RtspPort")]
        public int RtspPort { get; set; }

        /// <summary>
        /// Gets or sets to use RTSPS when RTSP port is configured on camera
        /// </summary>
        [XmlElement("UseRtspsWhenAvailable")]
        public bool UseRtspsWhenAvailable { get; set; }

        /// <summary>
        /// Gets or sets the transaction timeout
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the period after which we will re-discover available cameras
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the unit in which the unicast period will be expressed (used for discovery)
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// Gets or sets to use secure command port
        /// </summary>
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }

        /// <summary>
        /// Gets or sets TCP port to be used for HTTPS commands
        /// </summary>
        [XmlElement("DefaultHttpsPort")]
        public int DefaultHttpsPort { get; set; }

        /// <summary>
        /// Captures any element the properties above do not map, so unknown elements read by
        /// Deserialize survive a later Serialize instead of being dropped.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        #endregion Properties

        /// <summary>
        /// Initializes a new <see cref="XmlAxisExtensionConfiguration"/> instance.
        /// </summary>
        public XmlAxisExtensionConfiguration()
        {
            // XmlSerializer runs this constructor before reading, so an element missing from
            // stored XML keeps the default set here: RTSP 554, HTTPS 443, timeout 15, rediscovery
            // every 1 hour, RTSPS and DNS on, HTTPS off.
            RtspPort = 554;
            UseRtspsWhenAvailable = true;
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Hours;
            UseHttps = false;
            DefaultHttpsPort = 443;
            UseDNS = true;
        }

        /// <summary>
        /// Serializes a config class to XML string with short type names
        /// </summary>
        public string Serialize()
        {
            return Serialization.SerializationHelper.SerializeToCompactXml(this, typeof(XmlAxisExtensionConfiguration), true);
        }

        /// <summary>
        /// Deserialization from xml
        /// </summary>
        public static XmlAxisExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input skips parsing and returns defaults.
            if (!string.IsNullOrEmpty(sXml))
            {
                // The root element must be XmlAxisExtensionConfiguration, as set by XmlRoot.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlAxisExtensionConfiguration));
                try
                {
                    using (var reader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(reader) as XmlAxisExtensionConfiguration;
                    }
                }
                catch (Exception) { }
            }
            // Any parse failure is swallowed and defaults are returned, so callers cannot tell bad
            // XML from missing settings.
            return new XmlAxisExtensionConfiguration();
        }
    }
}
