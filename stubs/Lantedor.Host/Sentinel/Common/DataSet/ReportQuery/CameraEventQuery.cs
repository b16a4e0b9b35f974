// Stand-in for the host platform's report query for camera events (the Archiver's video events).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.SimpleDB;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.ReportQuery
{
    public class CameraEventQuery : EventQuery
    {
        public CameraEventQuery(bool useDeviceTimeZone) => UseDeviceTimeZone = useDeviceTimeZone;

        public bool UseDeviceTimeZone { get; }

        /// <summary>The event types asked for.</summary>
        public List<EventType> Events { get; } = new List<EventType>();

        /// <summary>The media types asked for; null for any.</summary>
        public List<Guid> MediaTypes { get; set; }

        /// <summary>The least event value (e.g. motion percentage) asked for.</summary>
        public int ValueFilter { get; set; }

        /// <summary>The start of the description asked for; null for any.</summary>
        public string DescriptionFilter { get; set; }
    }
}
