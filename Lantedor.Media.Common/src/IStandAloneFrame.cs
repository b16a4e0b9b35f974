using Lantedor.Memory;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface which describe an standalone frame that is not linked to any GPU surface or CPU buffer resource.
    /// </summary>
    public interface IStandAloneFrame : IBitmapRenderable, IExtendedBinarySerializable
    {
        /// <summary>
        /// Gets the size of the Data inside the frame. (May not represent the size of the Frame in the memory)
        /// </summary>
        int DataSize { get; }

        /// <summary>
        /// Returns an object containing all the data for this frame.
        /// </summary>
        /// <returns>The object containing all the data for this frame.</returns>
        IDecodedFrameData GetInternalFrameData();
    }
}
