using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Defines a common interface for accessing the resulting data holden by a Frame.
    /// </summary>
    public interface IDecodedFrameData
        : IDisposable
    {
        /// <summary>
        /// Gets the underlying data.
        /// </summary>
        byte[] InternalData { get; }

        /// <summary>
        /// Gets the Resolution of the frame.
        /// </summary>
        Resolution Resolution { get; }

        /// <summary>
        /// The Y StrideY in the frame.
        /// </summary>
        int StrideY { get; }

        /// <summary>
        /// The UV Stride in the frame.
        /// </summary>
        int StrideUv { get; }

        /// <summary>
        /// The offset for the porting of the U component.
        /// </summary>
        int UOffset { get; }

        /// <summary>
        /// The offset for the porting of the V component.
        /// </summary>
        int VOffset { get; }

        /// <summary>
        /// The Format of this frame signal.
        /// </summary>
        VideoFrameFormat Format { get; }
    }
}
