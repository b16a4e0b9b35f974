// Stand-in for the platform SDK's limits and capabilities an export extension reports (Lantedor.Sdk.Media.Export.ExportRule).
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportRule
    {
        public DateTime EarliestExportDate { get; set; }

        public DateTime LatestExportDate { get; set; }

        public TimeSpan MaximumExportTime { get; set; }

        public TimeSpan MinimumExportTime { get; set; }

        /// <summary>The extension's capability flags (Lantedor.Sdk.Media.Extension.Export.ExportExtensionCapabilities,
        /// declared in the media extension library, which this one can't name).</summary>
        public Enum Capabilities { get; set; }
    }
}
