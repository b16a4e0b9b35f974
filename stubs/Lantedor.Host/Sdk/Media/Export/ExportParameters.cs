// Stand-in for the platform SDK's parameters of one export, given to an export extension (Lantedor.Sdk.Media.Export.ExportParameters).
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportParameters
    {
        /// <summary>Copies the media player's export parameters.</summary>
        public ExportParameters(Lantedor.Media.Export.ExportParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            StartTime = parameters.StartTime;
            EndTime = parameters.EndTime;
            IncludeWatermarking = parameters.IncludeWatermarking;
            Format = (ExportFormat)Enum.Parse(typeof(ExportFormat), parameters.Format.ToString());
            FilePath = parameters.FilePath;
        }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public bool IncludeWatermarking { get; }

        public ExportFormat Format { get; }

        public string FilePath { get; }
    }
}
