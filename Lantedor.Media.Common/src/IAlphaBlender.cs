using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for performing alpha blending operation.
    /// </summary>
    public interface IAlphaBlender
        : IDisposable
    {
        /// <summary>
        /// Blends a frame with this blender.
        /// </summary>
        /// <param name="videoToBlend">The video frame to blend.</param>
        /// <returns>The blended Frame.</returns>
        IVideoFrame Blend(IVideoFrame videoToBlend);
    }
}
