/*
 * One monitor-camera row for stream cycling: the monitor, its camera, the video unit's IP and
 * command port, the UDP port and a VfLabel. OriginalConnection and CurrentConnection are held
 * apart, so a row can keep one while the other changes.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class StreamCycleRow
    {
        public Guid CameraGuid { get; set; }
        public string CameraName { get; set; } = "";
        public int CommandPort { get; set; }
        public string CurrentConnection { get; set; } = "";
        public Guid MonitorGuid { get; set; }
        public string MonitorName { get; set; } = "";
        public string OriginalConnection { get; set; } = "";
        public string Status { get; set; } = "";
        public int UdpPort { get; set; }
        public string VfLabel { get; set; } = "";
        public string VideoUnitIp { get; set; } = "";
    }
}
