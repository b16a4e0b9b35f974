/*
 * A video unit row with its hardware identity, network settings, location and state, plus counts
 * of its cameras and monitors. Latitude, Longitude and the version strings are text, while
 * CommandPort is an int. IsOnline and IsRunning are separate flags beside the RunningState text;
 * none of the three is derived from the others here.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class VideoUnitInfo
    {
        public int CameraCount { get; set; }
        public int CommandPort { get; set; }
        public string Description { get; set; } = "";
        public string FirmwareVersion { get; set; } = "";
        public Guid Guid { get; set; }
        public string HardwareVersion { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public bool IsOnline { get; set; }
        public bool IsRunning { get; set; }
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string MacAddress { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        public string Model { get; set; } = "";
        public int MonitorCount { get; set; }
        public string Name { get; set; } = "";
        public string RunningState { get; set; } = "";
        public string SerialNumber { get; set; } = "";
        public string TimeZone { get; set; } = "";
        public string Type { get; set; } = "";
    }
}
