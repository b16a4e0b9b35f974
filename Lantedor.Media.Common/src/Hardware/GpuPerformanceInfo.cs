namespace Lantedor.Media.Common.Hardware
{
    /// <summary>
    /// A power law fitted on benchmark results, frames per second = CoefficientA * pixels^CoefficientB, for one GPU
    /// and codec.
    /// </summary>
    public class GpuPerformanceInfo
    {
        public GpuPerformanceInfo()
        {
        }

        public GpuPerformanceInfo(string gpuString, EncodingType codec, double coefficientA, double coefficientB)
        {
            GpuString = gpuString;
            Codec = codec;
            CoefficientA = coefficientA;
            CoefficientB = coefficientB;
        }

        public string GpuString { get; set; }
        public EncodingType Codec { get; set; }
        public double CoefficientA { get; set; }
        public double CoefficientB { get; set; }
    }
}
