namespace Lantedor.Media.Common.Hardware
{
    /// <summary>What a benchmark data point measured.</summary>
    public enum PerformanceInfoKind
    {
        /// <summary>Frames per second decoded by an NVIDIA GPU.</summary>
        Decode,
        /// <summary>Frames per second decoded by Intel QuickSync.</summary>
        QuickSyncDecode,
        /// <summary>Frames per second decoded and rendered through the whole pipeline.</summary>
        ProcessPipelineAndRenderH264,
        NvidiaDecodeFramerate,
        NvidiaRenderFramerate,
        IntelEncodeFramerate,
    }
}
