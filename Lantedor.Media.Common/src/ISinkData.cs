using Lantedor.Memory;
using Lantedor.VideoSurveillance.Common.Definitions;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface for classes that operates on flow of data, usually sent to a sink device.
    /// </summary>
    public interface ISinkData : ICommonData, IGopContent, IGenerationData
    {
        /// <summary>
        /// Gets the kind of this sink data.
        /// </summary>
        FrameKind FrameKind { get; }
    }
}
