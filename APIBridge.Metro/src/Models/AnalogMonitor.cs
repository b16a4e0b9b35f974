/*
 * Holds one analog monitor as a plain data object: its own settings, the video unit that drives
 * it, and the camera or alarm it shows. Every string starts empty rather than null, and references
 * that may be absent are nullable Guids.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class AnalogMonitor
    {
        public Guid Guid { get; set; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public bool IsOnline { get; set; }
        public int UdpPort { get; set; }
        /// <summary>
        /// Null when the monitor shows nothing; DecoderNameSyncViewModel also treats Guid.Empty
        /// here as nothing.
        /// </summary>
        public Guid? ConnectedEntityGuid { get; set; }
        public Guid? VideoUnitGuid { get; set; }
        public string RunningState { get; set; } = "";
        public string StreamConnectionType { get; set; } = "";
        public string SupportedConnectionTypes { get; set; } = "";
        public string StarveMode { get; set; } = "";
        public Guid? MonitorGroupGuid { get; set; }
        public Guid? ConnectedAlarmId { get; set; }
        public int ConnectedAlarmInstance { get; set; }
        public string ConnectedAlarmState { get; set; } = "";
        public string VideoUnitIpAddress { get; set; } = "";
        public string VideoUnitMacAddress { get; set; } = "";
        public string VideoUnitName { get; set; } = "";
        public int VideoUnitCommandPort { get; set; }
        /// <summary>
        /// DecoderNameSyncViewModel lists a monitor only when this is non-empty and Name does not
        /// contain it, ignoring case.
        /// </summary>
        public string ConnectedCameraName { get; set; } = "";
        public string LogicalId { get; set; } = "";
    }
}
