/*
 * Holds one monitor-camera pairing for preview: the monitor's CurrentName beside a NewName, the
 * camera and AssociatedCameraName, the video unit name and an IsNew flag; all strings default to
 * empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class AssociationPreview
    {
        public string AssociatedCameraName { get; set; } = "";
        public Guid CameraGuid { get; set; }
        public string CameraName { get; set; } = "";
        public string CurrentName { get; set; } = "";
        public bool IsNew { get; set; }
        public Guid MonitorGuid { get; set; }
        public string MonitorName { get; set; } = "";
        public string NewName { get; set; } = "";
        public string VideoUnitName { get; set; } = "";
    }
}
