/*
 * Pairs one GPU performance measurement with the kind of measurement it is, in a mutable object.
 */
namespace Lantedor.Media.Common.Hardware
{
    /// <summary>One fitted benchmark result and what it measured.</summary>
    public class BenchmarkDataPoint
    {
        /// <summary>
        /// Leaves both properties at their defaults until they are set.
        /// </summary>
        public BenchmarkDataPoint()
        {
        }

        public BenchmarkDataPoint(PerformanceInfoKind kind, GpuPerformanceInfo data)
        {
            Kind = kind;
            Data = data;
        }

        public PerformanceInfoKind Kind { get; set; }
        public GpuPerformanceInfo Data { get; set; }
    }
}
