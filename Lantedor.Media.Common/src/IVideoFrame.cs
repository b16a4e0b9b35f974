using Lantedor.Memory;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for frames published by a video decoder.
    /// </summary>
    public interface IVideoFrame : IViewableFrame, IGopMember
    {
        /// <summary>
        /// Gets the video frame format.
        /// </summary>
        VideoFrameFormat Format { get; }

        /// <summary>
        /// Gets the color space of the frame.
        /// </summary>
        YuvColorSpace ColorSpace { get; }

        /// <summary>
        /// Gets the analysis, null if not available.
        /// </summary>
        IStreamAdditionalInfo AdditionalInfo { get; }

        /// <summary>
        /// Converts this frame to a stand-alone frame.
        /// </summary>
        /// <param name="bufferPool">The buffer pool from which we need to obtain memory to store the converted frame.</param>
        /// <returns>An object that represents the stand-alone frame.</returns>
        IStandAloneFrame AsStandAloneFrame(ISharedBufferPool bufferPool);
    }
}
