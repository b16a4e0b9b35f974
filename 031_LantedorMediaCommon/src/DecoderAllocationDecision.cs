using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Represents the reason why a video or audio decoding is either accepted or rejected.
    /// </summary>
    [DataContract]
    public enum DecoderAllocationDecision
    {
        /// <summary>
        /// The decoder allocation has been accepted. 
        /// </summary>
        Accepted,

        /// <summary>
        /// The decoder allocation has been accepted but due to unexpected arguments e.g. where a non supported resolution, the decoder was allocated on base arguments e.g. where 352x240
        /// </summary>
        Fallback,

        /// <summary>
        /// A non equal decoder is used as fallback.
        /// </summary>
        Incompatible,

        /// <summary>
        /// The decoder allocation has been rejected because the device is not supported.
        /// </summary>
        Prohibited,

        /// <summary>
        /// The decoder allocation has been rejected because the decoder is disabled.
        /// </summary>
        Disabled,

        /// <summary>
        /// The decoder Allocation has been rejected because the codec is not supported.
        /// </summary>
        DecoderNotSupported,

        /// <summary>
        /// The decoder allocation has been rejected because the decoder is not supported on this device.
        /// </summary>
        DecoderNotSupportedOnDevice,

        /// <summary>
        /// The decoder allocation has been rejected because the maximum is reached.
        /// </summary>
        TooManyAllocation,

        /// <summary>
        /// The decoder allocation has been rejected because this codec is disabled on this machine.
        /// </summary>
        CodecDisabled,

        /// <summary>
        /// The decoder allocation has been rejected because this device does not have the minimum required benchmark.
        /// </summary>
        InsufficientCapability,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough memory to handle the requested resolution.
        /// </summary>
        InsufficientMemory,

        /// <summary>
        /// Represent a denial of decoder instantiation because the specified compute capability value is outside of our bounds.
        /// </summary>
        MarkedAsUnusable,

        /// <summary>
        /// Represent a denial of decoder instantiation because the Decoder doesn't have enough resources to handle this stream
        /// </summary>
        NotEnoughResources,

        /// <summary>
        /// Represent a denial of decoder instantiation because the libPV device does not have enough GPU memory to handle the requested resolution.
        /// </summary>
        GpuLoadExceeded,

        /// <summary>
        /// Represents a denial of decoder instantiation because the device does not have enough GPU memory controller load to handle the requested resolution.
        /// </summary>
        MemoryControllerLoadExceeded,

        /// <summary>
        /// Represent a denial of decoder instantiation because the libPV device does not have enough GPU video engine load to handle the requested resolution.
        /// </summary>
        VideoEngineLoadExceeded,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough resources to handle the requested resolution.
        /// </summary>
        ResolutionNotSupported,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough resources to allocate a j2k decoder with this resolution, we must allocate one with a higher resolution.
        /// </summary>
        InsufficientResolution,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough hardware resources or capabilities to handle the codec.
        /// </summary>
        CodecNotSupported,

        /// <summary>
        /// Represent a denial of decoder instantiation because the handle factorization didn't succeed in fetching an instance.
        /// </summary>
        UnknownError,

        /// <summary>
        /// Represent a denial of decoder instantiation because the handle factorization failed in preparation of fetching one instance.
        /// </summary>
        Unresponsive,

        /// <summary>
        /// Represent a denial of decoder instantiation because the installed driver doesn't support the requested codec.
        /// </summary>
        OutdatedDriver,

        // Other names the callers use for Accepted.
        Selected = Accepted,
        Allocatable = Accepted
    }
}
