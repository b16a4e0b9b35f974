namespace Lantedor.Media.Common.Hardware
{
    /// <summary>Estimates the share of a GPU that decoding or rendering one stream takes.</summary>
    public interface IGpuUsageEvaluator
    {
        GpuUsageEstimation EstimateGpuUsageForNvidia(NvidiaDeviceInfo deviceInfo, int width, int height, double framesPerSecond, EncodingType codec);
        GpuUsageEstimation EstimateVideoEngineUsageForNvidia(NvidiaDeviceInfo deviceInfo, int width, int height, double framesPerSecond, EncodingType codec);
        GpuUsageEstimation EstimateGpuUsageForQuickSync(int width, int height, double framesPerSecond, EncodingType codec);
    }
}
