// Stand-in for the platform SDK's export progress, reported by an export extension (Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs).
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportStatisticsEventArgs : EventArgs
    {
        public ExportStatisticsEventArgs(double progressPercent, long bitRate)
        {
            ProgressPercent = progressPercent;
            BitRate = bitRate;
        }

        public double ProgressPercent { get; }

        public long BitRate { get; }

        public Lantedor.Media.Export.ExportStatisticsEventArgs ToInternal() => new Lantedor.Media.Export.ExportStatisticsEventArgs(ProgressPercent, BitRate);
    }
}
