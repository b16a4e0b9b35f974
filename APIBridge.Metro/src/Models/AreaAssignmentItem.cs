/*
 * A selectable row for assigning a monitor to an area: the monitor with its IP address and
 * LastOctet string, a target area whose Guid stays null when none is set, IsActionable and
 * IsSelected flags, and Status text.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class AreaAssignmentItem
    {
        public bool IsActionable { get; set; }
        public bool IsSelected { get; set; }
        public string LastOctet { get; set; } = "";
        public Guid MonitorGuid { get; set; }
        public string MonitorIpAddress { get; set; } = "";
        public string MonitorName { get; set; } = "";
        public string Status { get; set; } = "";
        public Guid? TargetAreaGuid { get; set; }
        public string TargetAreaName { get; set; } = "";
    }
}
