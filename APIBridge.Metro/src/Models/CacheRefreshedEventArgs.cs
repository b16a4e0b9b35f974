/*
 * Event data for a cache refresh: cameras, monitors, removed Guids and a reconnect count; all
 * three lists start empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class CacheRefreshedEventArgs : EventArgs
    {
        public List<Camera> Cameras { get; set; } = new List<Camera>();
        public List<AnalogMonitor> Monitors { get; set; } = new List<AnalogMonitor>();
        public int ReconnectCount { get; set; }
        public List<Guid> RemovedGuids { get; set; } = new List<Guid>();
    }
}
