namespace Lantedor.AvCodec
{
    /// <summary>The pixel layouts the codec wrappers exchange with FFmpeg (see AvCodecFrame.ToAvPixelFormat).</summary>
    public enum AvFrameFormat
    {
        /// <summary>Planar YUV 4:2:0.</summary>
        AvFrameIyuv,
        /// <summary>Planar YUV 4:2:2.</summary>
        AvFrameYuv422,
        AvFrameBgr24,
        AvFrameBgra,
        /// <summary>Y plane and interleaved UV plane, 4:2:0.</summary>
        AvFrameNv12,
        /// <summary>Luma only.</summary>
        AvFrameY8Bits,
    }
}
