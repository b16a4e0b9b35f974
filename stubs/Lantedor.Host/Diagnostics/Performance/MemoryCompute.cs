// Stand-in for the host platform's performance diagnostics: reads the share of the machine's memory in use from
// /proc/meminfo; where that file does not exist, the managed heap's share of this process's working set.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Lantedor.Diagnostics.Performance
{
    public sealed class MemoryCompute : IDisposable
    {
        private readonly List<MemoryUsageSample> m_samples = new List<MemoryUsageSample>();

        /// <summary>Takes a reading; returns every reading taken so far, the newest last.</summary>
        public IReadOnlyList<MemoryUsageSample> MemoryCheck()
        {
            m_samples.Add(new MemoryUsageSample(DateTime.UtcNow, ReadUsage()));
            return m_samples;
        }

        private static double ReadUsage()
        {
            const string MemInfo = "/proc/meminfo";
            if (File.Exists(MemInfo))
            {
                var values = File.ReadAllLines(MemInfo)
                    .Select(l => l.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    .Where(p => p.Length >= 2)
                    .ToDictionary(p => p[0], p => double.Parse(p[1]));
                if (values.TryGetValue("MemTotal", out var total) && values.TryGetValue("MemAvailable", out var available) && total > 0)
                    return (total - available) * 100 / total;
            }
            var process = Process.GetCurrentProcess();
            return process.WorkingSet64 == 0 ? 0 : GC.GetTotalMemory(false) * 100.0 / process.WorkingSet64;
        }

        public void Dispose() => m_samples.Clear();
    }
}
