// Stand-in for the host platform's performance counters (see PerformanceCounterBase).
namespace Lantedor.Diagnostics.Performance
{
    public class NumberOfPerformanceCounter : PerformanceCounterBase
    {
    }
}
