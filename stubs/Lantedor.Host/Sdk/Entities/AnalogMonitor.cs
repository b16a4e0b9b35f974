// Stand-in for the SDK's AnalogMonitor entity (a decoder output). ConnectedEntity is what it shows;
// the ActionManager stand-in changes it.
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class AnalogMonitor : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.AnalogMonitor;
        public Guid Unit { get; set; }
        public Guid ConnectedEntity { get; set; }
        [XmlIgnore] public Guid ConnectedSequenceCurrentEntity => ConnectedEntity;
        public int UdpPort { get; set; }
        public StreamConnectionType StreamConnectionType { get; set; } = StreamConnectionType.LanOnly;
        public StreamConnectionType SupportedConnectionTypes { get; set; } = StreamConnectionType.LanOnly | StreamConnectionType.WanOnly;
        public string VideoSignalRate { get; set; } = "NTSC";
        public int MonitorGroup { get; set; }
        public bool DisplayCameraName { get; set; }
    }
}
