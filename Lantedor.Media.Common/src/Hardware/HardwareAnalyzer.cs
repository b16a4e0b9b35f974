namespace Lantedor.Media.Common.Hardware
{
    /// <summary>Whether an NVIDIA GPU can decode a codec at a resolution, from its CUDA compute capability.</summary>
    public static class HardwareAnalyzer
    {
        /// <summary>Kepler (compute 3.0) is the oldest family the decoders support.</summary>
        public const int MinimumCudaCapabilityMajor = 3;

        /// <summary>NVDEC decodes HEVC from the second Maxwell generation (compute 5.2).</summary>
        public const decimal MinimumHevcComputeCapability = 5.2m;

        /// <summary>Largest width and height the hardware decoders accept.</summary>
        public const int MaximumDimension = 4096;

        public static bool MeetsMinimumRequirements(NvidiaDeviceDescription description)
            => description != null && description.CudaCapabilityMajor >= MinimumCudaCapabilityMajor;

        public static DecoderAllocationDecision MeetsMinimumRequirementsForResolution(NvidiaDeviceDescription description, EncodingType encodingType, int width, int height)
        {
            if (!MeetsMinimumRequirements(description))
                return DecoderAllocationDecision.InsufficientCapability;
            var computeCapability = description.CudaCapabilityMajor + description.CudaCapabilityMinor / 10m;
            switch (encodingType)
            {
                case EncodingType.H264:
                case EncodingType.Mjpeg:
                    break;
                case EncodingType.Hevc:
                    if (computeCapability < MinimumHevcComputeCapability)
                        return DecoderAllocationDecision.CodecNotSupported;
                    break;
                default:
                    return DecoderAllocationDecision.CodecNotSupported;
            }
            if (width <= 0 || height <= 0 || width > MaximumDimension || height > MaximumDimension)
                return DecoderAllocationDecision.ResolutionNotSupported;
            return DecoderAllocationDecision.Allocatable;
        }
    }
}
