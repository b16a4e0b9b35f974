/*
 * A selectable monitor row for a macro: the monitor's identity, logical ID, UDP port and online
 * state, its video unit's name and IP address, and the camera it shows, whose Guid may be null.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class MacroMonitorPick
    {
        public Guid? ConnectedCameraGuid { get; set; }
        public string ConnectedCameraName { get; set; } = "";
        public Guid Guid { get; set; }
        public bool IsOnline { get; set; }
        public bool IsSelected { get; set; }
        public string LogicalId { get; set; } = "";
        public string Name { get; set; } = "";
        public int UdpPort { get; set; }
        public string VideoUnitIpAddress { get; set; } = "";
        public string VideoUnitName { get; set; } = "";
    }
}
