using Lantedor.Memory;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface for sink data which is part of a gop.
    /// </summary>
    public interface IGopContent
        : ITimedData, IReferencableData
    {
        /// <summary>
        /// Determines whether this sink data payload is a key frame.
        /// </summary>
        bool IsKeyFrame { get; }
    }
}
