// Stand-in for the host platform's performance diagnostics: one reading of the machine's memory in use, in percent.
using System;

namespace Lantedor.Diagnostics.Performance
{
    public sealed class MemoryUsageSample
    {
        public MemoryUsageSample(DateTime time, double usage)
        {
            Time = time;
            Usage = usage;
        }

        public DateTime Time { get; }
        public double Usage { get; }
    }
}
