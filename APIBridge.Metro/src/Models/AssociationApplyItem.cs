/*
 * One monitor-to-camera pairing; DecoderNameSyncViewModel builds these, applies the ones with
 * IsSelected set, and writes Renamed or Failed into Status.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class AssociationApplyItem
    {
        public Guid CameraGuid { get; set; }
        public string CameraName { get; set; } = "";
        public bool IsSelected { get; set; }
        public Guid MonitorGuid { get; set; }
        public string MonitorName { get; set; } = "";
        public string Status { get; set; } = "";
    }
}
