// Stand-in for the host platform's archiver agent specific configuration (drive groups, backup folder, ports),
// written as XML into the agent entity.
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using Lantedor.VideoSurveillance.BusinessObjects;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Role
{
    [XmlRoot("ArchiverAgent")]
    public class ArchiverAgentXml
    {
        public const int DefaultRtspPort = Lantedor.Net.IpPorts.Rtsp + 1;
        public const int DefaultRtspPortUnitControl = DefaultRtspPort + 20;
        public const int DefaultTelnetPort = 6009;
        public const int DefaultDeviceStartPort = 15000;
        public const int DefaultDeviceEndPort = 20000;

        public List<XmlDriveGroup> DriveGroups { get; set; } = new List<XmlDriveGroup>();

        [XmlIgnore]
        public PhysicalAddress NetworkPhysicalAddress { get; set; }

        [XmlElement("NetworkPhysicalAddress")]
        public string XmlNetworkPhysicalAddress
        {
            get => NetworkPhysicalAddress?.ToString() ?? string.Empty;
            set => NetworkPhysicalAddress = string.IsNullOrEmpty(value) ? PhysicalAddress.None : PhysicalAddress.Parse(value);
        }

        public string ArchiveBackupPath { get; set; }

        public int RtspPort { get; set; } = DefaultRtspPort;

        public int RtspPortUnitControl { get; set; } = DefaultRtspPortUnitControl;

        public int TelnetPort { get; set; } = DefaultTelnetPort;

        public int DeviceStartPort { get; set; } = DefaultDeviceStartPort;

        public int DeviceEndPort { get; set; } = DefaultDeviceEndPort;

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(ArchiverAgentXml)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
