using Lantedor.Memory;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Serialization goes through IExtendedBinarySerializable, so a frame can write a main buffer
    /// and a separately sized extended buffer.
    /// </summary>
    public interface IEncodedFrame : ISinkData, IExtendedBinarySerializable
    {
        /// <summary>
        /// Gets the buffer where the encoded frame is stored
        /// </summary>
        IBuffer Buffer { get; }

        /// <summary>
        /// Gets the information required to decode this payload.
        /// </summary>
        EncodingFormatInfo EncodingInfo { get; }

        /// <summary>
        /// Gets additional information about this stream payload.
        /// </summary>
        IStreamAdditionalInfo AdditionalInfo { get; }

        /// <summary>
        /// Gets the gop membership of this frame.
        /// </summary>
        GopMembership GopMembership { get; set; }

        /// <summary>
        /// Gets whether or not this frame should be hidden
        /// </summary>
        bool IsFrameHidden { get; set;  }
    }
}
