namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface that represents an object holding detailed video information about a stream payload.
    /// </summary>
    public interface IVideoPayloadAnalysis : IPayloadAnalysis
    {
        /// <summary>
        /// Resolution of the video payload.
        /// </summary>
        Resolution Resolution { get; }

        /// <summary>
        /// Gets the maximum number of frame buffers required to decode the stream.
        /// </summary>
        int NumRefFrames { get; }
    }
}
