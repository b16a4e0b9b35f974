/*
 * Holds one camera's details as a plain settable record: every text property starts as an empty
 * string rather than null, and the flags and bit rate start as false and 0.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class Camera
    {
        public Guid Guid { get; set; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public bool IsOnline { get; set; }
        public string Resolution { get; set; } = "";
        public string FrameRate { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        public string Model { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public string RunningState { get; set; } = "";
        public string CurrentSignalState { get; set; } = "";
        public bool IsBlocked { get; set; }
        public bool IsInMaintenance { get; set; }
        /// <summary>
        /// Coordinates are kept as text, so nothing here parses or range-checks them, and an empty
        /// string means none was set.
        /// </summary>
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string EncryptionType { get; set; } = "";
        public string TimeZone { get; set; } = "";
        public string LogicalId { get; set; } = "";
        public string VideoFormat { get; set; } = "";
        public string StreamUsage { get; set; } = "";
        /// <summary>
        /// BitRate is the only numeric property and stays 0 until set, so a 0 cannot be told apart
        /// from an unset value.
        /// </summary>
        public int BitRate { get; set; }
        public string NetworkSetting { get; set; } = "";
        public string RecordingMode { get; set; } = "";
    }
}
