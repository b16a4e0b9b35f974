// Stand-in for the SDK's AnalogMonitor entity (a decoder output). ConnectedEntity is what it shows;
// the ActionManager stand-in changes it.
using System;
using System.Collections.Generic;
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
        public Guid MonitorGroup { get; set; }
        public bool DisplayCameraName { get; set; }

        /// <summary>Saves the monitor's configuration to its directory.</summary>
        public void Save() => Owner?.Save();
        public int LogicalId { get; set; }
        /// <summary>The entities (cameras) associated with this monitor in its configuration; Save keeps them.</summary>
        [XmlIgnore] public List<Entity> AssociatedEntities { get; } = new List<Entity>();
        public string MulticastAddress { get; set; } = "";
        public string VideoSignal { get; set; } = "Composite";
        public int CallSign { get; set; }
        public string DisplayLabel { get; set; } = "";
        public string DisplayKind { get; set; } = "Single";
        [XmlIgnore] public RoleState RoleState => IsOnline ? RoleState.Online : RoleState.Offline;
    }
}
