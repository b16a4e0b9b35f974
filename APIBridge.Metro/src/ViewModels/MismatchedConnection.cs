/*
 * Plain data holder that pairs a monitor, by GUID and by raw and cleaned name, with a camera name,
 * an integer similarity percentage, and its video unit's name, UDP port and online flag.
 */
using System;

namespace APIBridge.Metro.ViewModels
{
    public class MismatchedConnection
    {
        public Guid MonitorGuid { get; set; }
        public string MonitorName { get; set; }
        public string CleanedMonitorName { get; set; }
        public string CameraName { get; set; }
        public string CleanedCameraName { get; set; }
        public int SimilarityPercentage { get; set; }
        public string VideoUnitName { get; set; }
        public int UdpPort { get; set; }
        public bool IsOnline { get; set; }
    }
}
