using System;
using System.Drawing.Imaging;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Helpers around <see cref="VideoFrameFormat"/>.
    /// </summary>
    public static class VideoFrameFormatExtensions
    {
        /// <summary>
        /// Verify if the format is an RGB format
        /// </summary>
        /// <param name="format">Frame format</param>
        public static bool IsRgb(this VideoFrameFormat format)
        {
            // Only Bgr24 and Bgra count as RGB. Every other format takes the YUV paths.
            return format == VideoFrameFormat.Bgr24 || format == VideoFrameFormat.Bgra;
        }

        /// <summary>
        /// Verify the number of bytes needed to represent one RGB pixel.
        /// </summary>
        /// <param name="format">Frame format</param>
        public static int RGBBytesPerPixel(this VideoFrameFormat format)
        {
            if (format == VideoFrameFormat.Bgr24)
            {
                return 3;
            }

            if (format == VideoFrameFormat.Bgra)
            {
                return 4;
            }

            throw new InvalidOperationException($"Only valid on RGB type. {format}");
        }

        /// <summary>
        /// Verify if the format is YUV type.
        /// </summary>
        public static bool IsYuv(this VideoFrameFormat format)
        {
            // Every known format that is not RGB is treated as YUV, so a newly added format is
            // classed as YUV unless IsRgb is extended.
            return format != VideoFrameFormat.Unknown && !IsRgb(format);
        }

        /// <summary>
        /// Return the minimum byte per pixel for the specified format. Buffer will be padded to the next multiple of this number.
        /// In YUV formats, formula is: image stride in bytes = frame stride in pixel * byte per components * multiplicator.
        /// </summary>
        /// <param name="format">Frame format</param>
        public static int MinimumStrideMultiplicator(this VideoFrameFormat format)
        {
            // Stride in bytes equals stride in pixels times this value. For example, Yuy2 at 640
            // pixels gives 1280 bytes, and Bgr24 gives 1920 bytes.
            switch (format)
            {
                case VideoFrameFormat.Iyuv:
                    return 1;
                case VideoFrameFormat.Bgra:
                    return 4;
                case VideoFrameFormat.Bgr24:
                    return 3;
                case VideoFrameFormat.Yuy2:
                    return 2;
                case VideoFrameFormat.Nv12:
                    return 1;
                case VideoFrameFormat.Yuv422:
                    return 1;
                case VideoFrameFormat.Yuv444:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }

        /// <summary>
        /// Convert a known BGR VideoFrameFormat to PixelFormat (GDI+)
        /// </summary>
        /// <param name="format">Frame format</param>
        public static PixelFormat ToBgrPixelFormat(this VideoFrameFormat format)
        {
            switch (format)
            {
                case VideoFrameFormat.Bgra:
                    // Default RGB GDI format is 32 bits per pixels Blue:Green:Red:Unknown
                    return PixelFormat.Format32bppRgb;
                case VideoFrameFormat.Bgr24:
                    return PixelFormat.Format24bppRgb;
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }

        /// <summary>
        /// Returns the bytes per pixel of this format, e.g. 1.5 for IYUV.
        /// </summary>
        /// <param name="format">Frame format</param>
        public static double GetBytesPerPixel(this VideoFrameFormat format)
        {
            switch (format)
            {
                case VideoFrameFormat.Iyuv:
                case VideoFrameFormat.Nv12:
                    // 4:2:0 has a full luma plane plus two quarter-size chroma planes, 1 + 0.25 +
                    // 0.25. A 1920x1080 frame needs 3,110,400 bytes.
                    return 1.5;
                case VideoFrameFormat.Yuv422:
                case VideoFrameFormat.Yuy2:
                    // 4:2:2 has full luma plus two half-size chroma samples, 1 + 0.5 + 0.5.
                    return 2;
                case VideoFrameFormat.Bgr24:
                case VideoFrameFormat.Yuv444:
                    return 3;
                case VideoFrameFormat.Bgra:
                    return 4;
                default:
                    throw new NotImplementedException($"Format: {format}");
            }
        }
    }
}
