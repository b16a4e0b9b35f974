// Stand-in for the host media stack's progress of an export (Lantedor.Media.Export.ExportStatisticsEventArgs).
using System;

namespace Lantedor.Media.Export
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
    }
}
