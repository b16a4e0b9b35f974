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
        [EnumMember]
        Accepted,

        /// <summary>
        /// The decoder allocation has been accepted but due to unexpected arguments e.g. where a non supported resolution, the decoder was allocated on base arguments e.g. where 352x240
        /// </summary>
        [EnumMember]
        Fallback,

        /// <summary>
        /// A non equal decoder is used as fallback.
        /// </summary>
        [EnumMember]
        Incompatible,

        /// <summary>
        /// The decoder allocation has been rejected because the device is not supported.
        /// </summary>
        [EnumMember]
        Prohibited,

        /// <summary>
        /// The decoder allocation has been rejected because the decoder is disabled.
        /// </summary>
        [EnumMember]
        Disabled,

        /// <summary>
        /// The decoder Allocation has been rejected because the codec is not supported.
        /// </summary>
        [EnumMember]
        DecoderNotSupported,

        /// <summary>
        /// The decoder allocation has been rejected because the decoder is not supported on this device.
        /// </summary>
        [EnumMember]
        DecoderNotSupportedOnDevice,

        /// <summary>
        /// The decoder allocation has been rejected because the maximum is reached.
        /// </summary>
        [EnumMember]
        TooManyAllocation,

        /// <summary>
        /// The decoder allocation has been rejected because this codec is disabled on this machine.
        /// </summary>
        [EnumMember]
        CodecDisabled,

        /// <summary>
        /// The decoder allocation has been rejected because this device does not have the minimum required benchmark.
        /// </summary>
        [EnumMember]
        InsufficientCapability,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough memory to handle the requested resolution.
        /// </summary>
        [EnumMember]
        InsufficientMemory,

        /// <summary>
        /// Represent a denial of decoder instantiation because the specified compute capability value is outside of our bounds.
        /// </summary>
        [EnumMember]
        MarkedAsUnusable,

        /// <summary>
        /// Represent a denial of decoder instantiation because the Decoder doesn't have enough resources to handle this stream
        /// </summary>
        [EnumMember]
        NotEnoughResources,

        /// <summary>
        /// Represent a denial of decoder instantiation because the libPV device does not have enough GPU memory to handle the requested resolution.
        /// </summary>
        [EnumMember]
        GpuLoadExceeded,

        /// <summary>
        /// Represents a denial of decoder instantiation because the device does not have enough GPU memory controller load to handle the requested resolution.
        /// </summary>
        [EnumMember]
        MemoryControllerLoadExceeded,

        /// <summary>
        /// Represent a denial of decoder instantiation because the libPV device does not have enough GPU video engine load to handle the requested resolution.
        /// </summary>
        [EnumMember]
        VideoEngineLoadExceeded,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough resources to handle the requested resolution.
        /// </summary>
        [EnumMember]
        ResolutionNotSupported,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough resources to allocate a j2k decoder with this resolution, we must allocate one with a higher resolution.
        /// </summary>
        [EnumMember]
        InsufficientResolution,

        /// <summary>
        /// Represent a denial of decoder instantiation because the device does not have enough hardware resources or capabilities to handle the codec.
        /// </summary>
        [EnumMember]
        CodecNotSupported,

        /// <summary>
        /// Represent a denial of decoder instantiation because the handle factorization didn't succeed in fetching an instance.
        /// </summary>
        [EnumMember]
        UnknownError,

        /// <summary>
        /// Represent a denial of decoder instantiation because the handle factorization failed in preparation of fetching one instance.
        /// </summary>
        [EnumMember]
        Unresponsive,

        /// <summary>
        /// Represent a denial of decoder instantiation because the installed driver doesn't support the requested codec.
        /// </summary>
        [EnumMember]
        OutdatedDriver,

        // Other names the callers use for Accepted.
        Selected = Accepted,
        Allocatable = Accepted
    }
}
