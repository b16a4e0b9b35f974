namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for frames published by a video decoder or any source of video signal.
    /// </summary>
    public interface IViewableFrame
        : ISinkData
    {
        /// <summary>
        /// Gets the dimensions (encoded, cropped) and non-uniform pixel scale factor of this frame.
        /// </summary>
        VideoFrameDimension FrameDimension { get; }

        /// <summary>
        /// Gets the size (width and height) of the frame.
        /// </summary>
        Resolution Size { get; }

        /// <summary>
        /// Gets the size (width and height) of the frame adjusted to the pixel aspect ratio (PAR).
        /// </summary>
        Resolution ViewableSize { get; }

        /// <summary>
        /// Gets the cropped area of this frame.
        /// </summary>
        CropDimension CropDimension { get; }

        /// <summary>
        /// Gets PAR (Pixel aspect ratio, also called pixel shape).
        /// </summary>
        PixelAspectRatio PixelAspectRatio { get; }

        /// <summary>
        /// Gets whether or not that frame is hidden by privacy
        /// </summary>
        bool IsFrameHidden { get; }
    }
}
