// Stand-in for the host media stack's parameters of one export (Lantedor.Media.Export.ExportParameters).
using System;

namespace Lantedor.Media.Export
{
    public class ExportParameters
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IncludeWatermarking { get; set; }

        public ExportFormat Format { get; set; }

        public string FilePath { get; set; }
    }
}
