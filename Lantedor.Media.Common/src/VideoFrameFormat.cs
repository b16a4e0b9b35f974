namespace Lantedor.Media.Common
{
    /// <summary>
    /// Pixel layout of a decoded frame. Yv12, Rgb24 and Rgba32 are the names the codec wrappers use for the
    /// planar 4:2:0, 24-bit BGR and 32-bit BGRA layouts.
    /// </summary>
    public enum VideoFrameFormat
    {
        Unknown = 0,
        Iyuv,
        Nv12,
        Yuy2,
        Yuv411,
        Yuv422,
        Yuv444,
        Bgr24,
        Bgra,

        Yv12 = Iyuv,
        Rgb24 = Bgr24,
        Rgba32 = Bgra,
    }
}
