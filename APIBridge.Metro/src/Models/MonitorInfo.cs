/*
 * A selectable monitor row with its video unit's details (IP, MAC, command port, name) beside the
 * monitor's own UDP port and the camera it shows. The camera and video unit Guids are nullable, so
 * a monitor with neither reads as null, not Guid.Empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class MonitorInfo
    {
        public int CommandPort { get; set; }
        public string ConnectedCameraName { get; set; } = "";
        public Guid? ConnectedEntityGuid { get; set; }
        public string Description { get; set; } = "";
        public Guid Guid { get; set; }
        public string IpAddress { get; set; } = "";
        public bool IsOnline { get; set; }
        public bool IsSelected { get; set; }
        public string MacAddress { get; set; } = "";
        public string Name { get; set; } = "";
        public int UdpPort { get; set; }
        public Guid? VideoUnitGuid { get; set; }
        public string VideoUnitName { get; set; } = "";
    }
}
