using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for frames that can be rendered onto a bitmap buffer.
    /// </summary>
    public interface IBitmapRenderable :
        IVideoFrame
    {
        /// <summary>
        /// Renders this frame onto a RGB bitmap buffer.
        /// </summary>
        /// <param name="bitmapPtr">Pointer to the output buffer.</param>
        /// <param name="bitmapLength">Length of the output buffer.</param>
        void RenderToBitmap(IntPtr bitmapPtr, int bitmapLength);

        /// <summary>
        /// Renders this frame onto a RGB bitmap buffer.
        /// </summary>
        /// <param name="buffer">The <see cref="Array"/> object holding the buffer of the bitmap.</param>
        void RenderToBitmap(byte[] buffer);
    }
}
