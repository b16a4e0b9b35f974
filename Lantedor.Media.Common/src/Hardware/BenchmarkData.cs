namespace Lantedor.Media.Common.Hardware
{
    /// <summary>The results of a benchmark run with the hardware it ran on, as stored in GpuPerformanceInfo.xml.</summary>
    public class BenchmarkData
    {
        public BenchmarkData()
        {
        }

        public BenchmarkData(BenchmarkDataPoint[] dataPoints, HardwareConfiguration configuration)
        {
            DataPoints = dataPoints;
            Configuration = configuration;
        }

        public BenchmarkDataPoint[] DataPoints { get; set; }
        public HardwareConfiguration Configuration { get; set; }
    }
}
