// Stand-in for the host platform's performance diagnostics: one CPU usage reading, in percent.
using System;

namespace Lantedor.Diagnostics.Performance
{
    public class CpuUsageEventArgs : EventArgs
    {
        public CpuUsageEventArgs(double usage)
        {
            Usage = usage;
        }

        public double Usage { get; }
    }
}
