using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Defines the various video frame dimensions, including Stride, Buffer, Rendering resolutions, PixelAspectRatio, and Crop dimension
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "It is using the default implementation of the current CLR")]
    [SuppressMessage("ReSharper", "RedundantStringFormatCall", Justification = "API to preserve backward compatibility")]
    public readonly partial struct VideoFrameDimension : IEquatable<VideoFrameDimension>
    {
        /// <summary>
        /// Every field is default here. ToString prints "Invalid" for any dimension equal to this
        /// one.
        /// </summary>
        public static readonly VideoFrameDimension Invalid = new VideoFrameDimension();

        /// <summary>
        /// Gets the stride resolution, which includes the cropped pixels.
        /// </summary>
        [DataMember]
        public Resolution StrideResolution { get; }

        /// <summary>
        /// Gets the cropping rectangle that defines the cropped pixels in a video frame.
        /// Cropping use absolute coordinates relative to <see cref="StrideResolution"/>
        /// </summary>
        [DataMember]
        public CropDimension Cropping { get; }

        /// <summary>
        /// Gets the video frame's pixel aspect ratio.
        /// </summary>
        [DataMember]
        public PixelAspectRatio PixelAspectRatio { get; }

        /// <summary>
        /// Gets the rendering resolution which is the resolution once all transformations are applied (Rotation, Crop and AR)
        /// </summary>
        public Resolution RenderingResolution { get; }

        /// <summary>
        /// Gets the dimensions of the region buffered by this video buffer, cropped on width and height.
        /// </summary>
        public Resolution CroppedBufferResolution => this.StrideResolution.Crop(this.Cropping);

        /// <summary>
        /// Adds a cropping dimension.
        /// </summary>
        /// <param name="cropping">The cropping to add.</param>
        /// <returns></returns>
        public VideoFrameDimension Add(CropDimension cropping)
            => new VideoFrameDimension(this.StrideResolution, this.Cropping + cropping,
                this.PixelAspectRatio);

        /// <summary>
        /// Returns the smallest possible VideoFrameDimension that is not inferior to <paramref name="maxViewableResolution"/> on either the height and width axis.
        /// </summary>
        /// <param name="maxViewableResolution">The maximum viewable resolution allowed.</param>
        /// <returns>The smallest possible VideoFrameDimension that is not inferior to <paramref name="maxViewableResolution"/>.</returns>
        public VideoFrameDimension Downscale(in Resolution maxViewableResolution)
        {
            // Both axes must be at least 1. A zero or negative target is rejected before any
            // scaling.
            Guard.ArgumentNotBelowRange(1, maxViewableResolution.Width, nameof(maxViewableResolution.Width));
            Guard.ArgumentNotBelowRange(1, maxViewableResolution.Height, nameof(maxViewableResolution.Height));

            var currentViewableResolution = this.RenderingResolution;
            var updatedViewableResolution = currentViewableResolution.Downscale(maxViewableResolution);

            // If the frame already fits, the same instance comes back and its cropping is kept.
            // Otherwise the cropping is replaced.
            if (currentViewableResolution == updatedViewableResolution)
            {
                // No change, exit early
                return this;
            }

            // Compute new buffer resolution
            var updatedBufferResolution = updatedViewableResolution.Invert(this.PixelAspectRatio);

            // Return a new dimension here, any previous cropping is ignored. If someone is requesting a downscale,
            // it's fair to consider it requests the full frame to be cropped
            return FromResolution(updatedBufferResolution, this.PixelAspectRatio);
        }

        /// <summary>
        /// Creates a video frame dimension from a resolution.
        /// </summary>
        public static VideoFrameDimension FromResolution(in Resolution resolution)
            => FromResolution(resolution, PixelAspectRatio.Square);

        /// <summary>
        /// Creates a video frame dimension from a resolution.
        /// </summary>
        public static VideoFrameDimension FromResolution(in Resolution resolution, in PixelAspectRatio pixelAspectRatio)
        {
            // The stride is rounded up to a multiple of 16, and the padding is cropped off the
            // right and bottom. For example, 1920x1080 gives a stride of 1920x1088 and a bottom
            // crop of 8.
            var strideResolution = resolution.UpscaleToMultipleOf(16);
            var cropping = new CropDimension(
                left: 0,
                top: 0,
                right: strideResolution.Width - resolution.Width,
                bottom: strideResolution.Height - resolution.Height);

            // Create the dimension
            return new VideoFrameDimension(strideResolution, cropping, pixelAspectRatio);
        }

        /// <summary>
        /// Returns an equivalent of this VideoFrameDimension with a resolution of 1/1 pixel aspect ratio
        /// (rescale pixels, not picture)
        /// </summary>
        public VideoFrameDimension MakePixelsSquare()
        {
            // Unknown is treated like Square and is returned unchanged.
            if (this.PixelAspectRatio == PixelAspectRatio.Square || this.PixelAspectRatio == PixelAspectRatio.Unknown)
                return this;

            // FromResolution(RenderingResolution) will upscale to the stride alignment and crop back down to the rendering resolution
            // (but with square pixels).
            return FromResolution(this.RenderingResolution, PixelAspectRatio.Square);
        }

        /// <summary>
        /// Returns an equivalent of this VideoFrameDimension with 0 crop on the top and left part of the frame
        /// The returned dimension has the same <see cref="PixelAspectRatio"/>, <see cref="RenderingResolution"/>
        /// and the same width/height CropDimension.
        /// The returned dimension has top-left (0,0) crop coordinates.
        /// and remove the offsets from this VideoFrameDimension.
        /// </summary>
        /// <returns>Equivalent VideoFrameDimension</returns>
        /// <remarks>Use this when it is needed to move left-top cropping into right-bottom, this is useful for hardware limitations</remarks>
        public VideoFrameDimension MoveLeftAndTopCroppedPixels()
        {
            // With nothing cropped on the left or top there is nothing to move.
            if (Cropping.Left == 0 && Cropping.Top == 0)
            {
                return this;
            }
            var strideResolution = this.StrideResolution;
            // The stride and total crop per axis stay the same, so the visible size is unchanged.
            // The visible region now starts at the buffer's top-left corner instead of its former
            // offset.
            var cropping = new CropDimension(0, 0, Cropping.Horizontal, Cropping.Vertical);
            return new VideoFrameDimension(strideResolution, cropping, this.PixelAspectRatio);
        }

        /// <summary>
        /// The size covers the whole stride, including the cropped and padding pixels. For example,
        /// 1920x1088 at 1.5 bytes per pixel is 3,133,440 bytes. The cast drops any fractional part.
        /// </summary>
        public int GetPixelBufferSizeInBytes(VideoFrameFormat frameFormat)
            => (int)(this.StrideResolution.Area * frameFormat.GetBytesPerPixel());

        public VideoFrameDimension Rotate(in VideoRotation r)
        {
            if (r.RequiresRotation == false)
                return this;

            // Stride, cropping and aspect ratio are rotated together so the crop coordinates stay
            // relative to the rotated stride.
            Resolution resolution = this.StrideResolution.Rotate(r);
            CropDimension cropping = Cropping.Rotate(r);
            PixelAspectRatio aspectRatio = PixelAspectRatio.Rotate(r);

            return new VideoFrameDimension(resolution, cropping, aspectRatio);
        }

        #region IEquatable<VideoFrameDimension>

        /// <inheritdoc/>
        public override bool Equals(object obj) => obj is VideoFrameDimension dimension && this.Equals(dimension);


        /// <inheritdoc/>
        public static bool operator ==(VideoFrameDimension a, VideoFrameDimension b) => a.Equals(b);

        /// <inheritdoc/>
        public static bool operator !=(VideoFrameDimension a, VideoFrameDimension b) => !(a == b);

        /// <inheritdoc/>
        public bool Equals(VideoFrameDimension other) => this.StrideResolution == other.StrideResolution &&
                                                         this.Cropping == other.Cropping &&
                                                         this.PixelAspectRatio == other.PixelAspectRatio;

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash uses the same three members as Equals, so equal values hash alike.
            return (this.StrideResolution, this.Cropping, this.PixelAspectRatio).GetHashCode();
        }

        #endregion


        #region ToString

        /// <inheritdoc/>
        public override string ToString()
        {
            if (this.Equals(Invalid))
            {
                return nameof(Invalid);
            }

            // An empty crop and a square aspect ratio are left out of the text.
            var crop = this.Cropping == CropDimension.Empty ? string.Empty : $"Crop:({this.Cropping.Left},{this.Cropping.Top},{this.Cropping.Right},{this.Cropping.Bottom}) ";
            var ar = this.PixelAspectRatio == PixelAspectRatio.Square ? string.Empty : $"AR:{this.PixelAspectRatio.Numerator}/{this.PixelAspectRatio.Denominator}";

            return string.Format("{0} {1}{2}", this.StrideResolution, crop, ar);
        }

        #endregion
    }
}
