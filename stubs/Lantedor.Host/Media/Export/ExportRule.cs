// Stand-in for the host media stack's limits and capabilities of an exporter (Lantedor.Media.Export.ExportRule).
using System;
using Lantedor.Media.Events;

namespace Lantedor.Media.Export
{
    public class ExportRule
    {
        public DateTime EarliestExportDate { get; set; }

        public DateTime LatestExportDate { get; set; }

        public TimeSpan MaximumExportTime { get; set; }

        public TimeSpan MinimumExportTime { get; set; }

        public ExporterCapabilities Capabilities { get; set; }
    }
}
