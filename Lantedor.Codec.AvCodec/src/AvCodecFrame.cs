using System;
using Lantedor.AvCodec;
using Lantedor.Media.Common;

namespace Lantedor.Codec.AvCodec {
    /// <summary>
    /// Owns one native AVFrame allocated in the constructor and freed by Dispose or the finalizer;
    /// after disposal Frame is null and every member that dereferences it will fault.
    /// </summary>
    public class AvCodecFrame: IDisposable {
        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>The format.</value>
        public unsafe AvFrameFormat Format {
            // Throws InvalidOperationException when the native format has no mapping, including on
            // a frame whose format has not been set yet.
            get => ToAvFrameFormat((AVPixelFormat) Frame->format);
            // The native format depends on EncodingType, so set EncodingType before Format: with
            // MJpeg, AvFrameIyuv becomes YUVJ420P instead of YUV420P.
            set => Frame->format = (int) ToAvPixelFormat(value, EncodingType);
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>The format.</value>
        public VideoFrameFormat VideoFrameFormat {
            // Round-trips through AvFrameFormat; AvFrameY8Bits has no VideoFrameFormat and throws
            // here.
            get => ToVideoFrameFormat(Format);
            set => Format = ToAvFrameFormat(value);
        }

        /// <summary>
        /// Gets or sets the width of the frame.
        /// </summary>
        public unsafe int Width {
            get => Frame->width;
            set => Frame->width = value;
        }

        /// <summary>
        /// Gets or sets the height of the frame.
        /// </summary>
        public unsafe int Height {
            get => Frame->height;
            set => Frame->height = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is key frame.
        /// </summary>
        /// <value><c>true</c> if this instance is key frame; otherwise, <c>false</c>.</value>
        public unsafe bool IsKeyFrame => Frame->key_frame == 1;

        /// <summary>
        /// Gets a value indicating whether this instance is interlaced.
        /// </summary>
        /// <value><c>true</c> if this instance is interlaced; otherwise, <c>false</c>.</value>
        public unsafe bool IsInterlaced => Frame->interlaced_frame == 1;

        /// <summary>
        /// Gets the encoding type.
        /// </summary>
        /// <value>The encoding type.</value>
        public EncodingType EncodingType { get; set; }

        /// <summary>
        /// Gets or sets the presentation timestamp.
        /// </summary>
        /// <value>The presentation timestamp.</value>
        public unsafe long PresentationTimeStamp {
            get => Frame->pts;
            set => Frame->pts = value;
        }

        /// <summary>
        /// Gets the color space.
        /// </summary>
        /// <value>The color space.</value>
        public unsafe YuvColorSpace ColorSpace => ToColorSpace(Frame->colorspace);

        public unsafe CropDimension Cropping {
            // The native crop fields are pointer-sized unsigned values; narrowing through uint
            // keeps only the low 32 bits before the cast to int.
            get => new CropDimension((int) (uint) Frame->crop_left, (int) (uint) Frame->crop_top,
                (int) (uint) Frame->crop_right, (int) (uint) Frame->crop_bottom);
            set {
                // Values are widened through ulong, so a negative crop value becomes a very large
                // unsigned offset rather than failing here.
                Frame->crop_left = (UIntPtr) (ulong) value.Left;
                Frame->crop_top = (UIntPtr) (ulong) value.Top;
                Frame->crop_right = (UIntPtr) (ulong) value.Right;
                Frame->crop_bottom = (UIntPtr) (ulong) value.Bottom;
            }
        }

        /// <summary>
        /// Gets or sets the sample aspect ratio of the picture.
        /// </summary>
        public unsafe PixelAspectRatio PixelAspectRatio {
            get {
                // A zero numerator or denominator means the aspect ratio is unknown, so it is
                // reported as square rather than building a ratio with a zero term.
                if (Frame->sample_aspect_ratio.num == 0 || Frame->sample_aspect_ratio.den == 0)
                    return PixelAspectRatio.Square;

                return new PixelAspectRatio(Frame->sample_aspect_ratio.num, Frame->sample_aspect_ratio.den);
            }
            // No check is made here, so a zero denominator is stored as given and reads back as
            // Square.
            set => Frame->sample_aspect_ratio = new AVRational {
                num = value.Numerator,
                den = value.Denominator
            };
        }

        /// <summary>
        /// Raw native pointer shared with the decoder, encoder and filter code in this assembly; it
        /// is only valid until Cleanup runs.
        /// </summary>
        internal unsafe AVFrame* Frame { get; private set; }

        public Resolution Resolution => new Resolution(Width, Height);

        /// <summary>
        /// Initializes a new instance of the <see cref="AvCodecFrame"/> class.
        /// </summary>
        public unsafe AvCodecFrame() {
            Frame = ffmpeg.av_frame_alloc();
            if (Frame == null) {
                throw new InvalidOperationException("Could not allocate a frame");
            }
        }

        /// <summary>
        /// Allocates the buffer.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        public unsafe void AllocateBuffer() {
            // Width and height must be set before this call because av_frame_get_buffer sizes each
            // plane from them; the format must also be set.
            if (Resolution == Resolution.Zero)
                throw new InvalidOperationException("The resolution must be set before allocating a buffer");
            
            // Plane 0 holding a pointer means the buffer already exists, and allocating again
            // would replace it without freeing it.
            if (GetData(0) != IntPtr.Zero)
                throw new InvalidOperationException("The buffer has already been allocated on this frame");

            // The 32 is the alignment passed to av_frame_get_buffer for the plane line sizes.
            var result = ffmpeg.av_frame_get_buffer(Frame, 32);

            if (result != 0)
                throw new InvalidOperationException($"Could not allocate a buffer: AVERROR={result}");
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="planeIndex">Index of the plane.</param>
        /// <returns>IntPtr.</returns>
        /// <exception cref="System.IndexOutOfRangeException"></exception>
        public unsafe IntPtr GetData(uint planeIndex) {
            // Only planes 0 to 3 are exposed; larger indices throw before the native array is
            // indexed.
            if (planeIndex > 3)
                throw new IndexOutOfRangeException($"Plane index {planeIndex} falls outside of range");

            // Returns the raw plane pointer; it is zero until a buffer has been allocated or a
            // plane pointer assigned.
            return (IntPtr) (*Frame).data[planeIndex];
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="planeIndex">Index of the plane.</param>
        /// <param name="data">The data.</param>
        /// <exception cref="System.IndexOutOfRangeException"></exception>
        public unsafe void SetData(uint planeIndex, byte* data) {
            if (planeIndex > 3)
                throw new IndexOutOfRangeException($"Plane index {planeIndex} falls outside of range");

            (*Frame).data[planeIndex] = data;
        }

        /// <summary>
        /// Gets the size of the line.
        /// </summary>
        /// <param name="planeIndex">Index of the plane.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.IndexOutOfRangeException"></exception>
        public unsafe int GetLineSize(uint planeIndex) {
            if (planeIndex > 3)
                throw new IndexOutOfRangeException($"Plane index {planeIndex} falls outside of range");

            return (*Frame).linesize[planeIndex];
        }

        /// <summary>
        /// Sets the size of the line.
        /// </summary>
        /// <param name="planeIndex">Index of the plane.</param>
        /// <param name="lineSize">Size of the line.</param>
        /// <exception cref="System.IndexOutOfRangeException"></exception>
        public unsafe void SetLineSize(uint planeIndex, int lineSize) {
            // The stride must not be negative; zero is accepted.
            Guard.ArgumentNotNegative(lineSize, nameof(lineSize));

            if (planeIndex > 3)
                throw new IndexOutOfRangeException($"Plane index {planeIndex} falls outside of range");

            (*Frame).linesize[planeIndex] = lineSize;
        }

        /// <summary>
        /// Maps to av codec identifier.
        /// </summary>
        /// <param name="encodingType">Type of the encoding.</param>
        /// <returns>AVCodecID.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public static AVCodecID MapToAvCodecId(EncodingType encodingType) {
            // Shared by both the decoder and the encoder; any other EncodingType throws
            // NotSupportedException.
            switch (encodingType) {
                case EncodingType.H265: {
                    return AVCodecID.AV_CODEC_ID_HEVC;
                }

                case EncodingType.H264: {
                    return AVCodecID.AV_CODEC_ID_H264;
                }

                case EncodingType.MJpeg: {
                    return AVCodecID.AV_CODEC_ID_MJPEG;
                }

                case EncodingType.Mpeg4: {
                    return AVCodecID.AV_CODEC_ID_MPEG4;
                }

                case EncodingType.H263: {
                    return AVCodecID.AV_CODEC_ID_H263;
                }

                case EncodingType.Mpeg2: {
                    return AVCodecID.AV_CODEC_ID_MPEG2VIDEO;
                }

                case EncodingType.Mp3: {
                    return AVCodecID.AV_CODEC_ID_MP3;
                }

                case EncodingType.MxPeg: {
                    return AVCodecID.AV_CODEC_ID_MXPEG;
                }

                case EncodingType.Av1: {
                    return AVCodecID.AV_CODEC_ID_AV1;
                }
                default:
                    throw new NotSupportedException($"Unknown EncodingType: {encodingType}");
            }
        }

        /// <summary>
        /// Converts to av pixel format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="encodingType">Type of the encoding.</param>
        /// <returns>AVPixelFormat.</returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        public static AVPixelFormat ToAvPixelFormat(
            AvFrameFormat format, EncodingType encodingType) {
            // For MJpeg the planar YUV formats map to the full-range YUVJ variants; all other
            // formats map the same way for every encoding.
            var isMJpeg = encodingType == EncodingType.MJpeg;

            switch (format) {
                case AvFrameFormat.AvFrameIyuv:
                    return isMJpeg ? AVPixelFormat.AV_PIX_FMT_YUVJ420P : AVPixelFormat.AV_PIX_FMT_YUV420P;
                
                case AvFrameFormat.AvFrameYuv422:
                    return isMJpeg ? AVPixelFormat.AV_PIX_FMT_YUVJ422P : AVPixelFormat.AV_PIX_FMT_YUV422P;

                case AvFrameFormat.AvFrameBgr24:
                    return AVPixelFormat.AV_PIX_FMT_BGR24;

                case AvFrameFormat.AvFrameNv12:
                    return AVPixelFormat.AV_PIX_FMT_NV12;

                case AvFrameFormat.AvFrameY8Bits:
                    return AVPixelFormat.AV_PIX_FMT_GRAY8;

                case AvFrameFormat.AvFrameBgra:
                    return AVPixelFormat.AV_PIX_FMT_BGRA;
            }

            throw new InvalidOperationException($"Unknown frame format: {(int) format}");
        }

        /// <summary>
        /// Converts to av frame format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>AvFrameFormat.</returns>
        /// <exception cref="InvalidOperationException">Unknown frame format: {format}</exception>
        public static AvFrameFormat ToAvFrameFormat(VideoFrameFormat format) {
            switch (format) {
                case VideoFrameFormat.Yv12:
                    return AvFrameFormat.AvFrameIyuv;
                
                // Yuv411 is deliberately mapped to the 4:2:2 frame format, and ToVideoFrameFormat
                // maps it back the same way.
                case VideoFrameFormat.Yuv411:
                    return AvFrameFormat.AvFrameYuv422;

                case VideoFrameFormat.Rgb24:
                    return AvFrameFormat.AvFrameBgr24;

                case VideoFrameFormat.Rgba32:
                    return AvFrameFormat.AvFrameBgra;

                case VideoFrameFormat.Nv12:
                    return AvFrameFormat.AvFrameNv12;
            }

            throw new InvalidOperationException($"Unknown frame format: {format}");
        }

        /// <summary>
        /// Converts to av frame format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>AvFrameFormat.</returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        public static AvFrameFormat ToAvFrameFormat(AVPixelFormat format) {
            // Both the limited-range and the full-range YUV variants collapse to one
            // AvFrameFormat, so this conversion does not round-trip the range.
            switch (format) {
                case AVPixelFormat.AV_PIX_FMT_YUV420P:
                case AVPixelFormat.AV_PIX_FMT_YUVJ420P:
                    return AvFrameFormat.AvFrameIyuv;

                case AVPixelFormat.AV_PIX_FMT_YUV422P:
                case AVPixelFormat.AV_PIX_FMT_YUVJ422P:
                    return AvFrameFormat.AvFrameYuv422;
                
                case AVPixelFormat.AV_PIX_FMT_BGR24:
                    return AvFrameFormat.AvFrameBgr24;

                case AVPixelFormat.AV_PIX_FMT_BGRA:
                    return AvFrameFormat.AvFrameBgra;

                case AVPixelFormat.AV_PIX_FMT_NV12:
                    return AvFrameFormat.AvFrameNv12;

                case AVPixelFormat.AV_PIX_FMT_GRAY8:
                    return AvFrameFormat.AvFrameY8Bits;
                }

            throw new InvalidOperationException($"Unknown frame format: {(int) format}");
        }
        
        /// <summary>
        /// Converts to video frame format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>VideoFrameFormat.</returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        private VideoFrameFormat ToVideoFrameFormat(AvFrameFormat format) {
            switch (format) {
                case AvFrameFormat.AvFrameIyuv:
                    return VideoFrameFormat.Yv12;
                
                case AvFrameFormat.AvFrameBgra:
                    return VideoFrameFormat.Rgba32;

                case AvFrameFormat.AvFrameBgr24:
                    return VideoFrameFormat.Rgb24;

                case AvFrameFormat.AvFrameNv12:
                    return VideoFrameFormat.Nv12;
                
                case AvFrameFormat.AvFrameYuv422:
                    return VideoFrameFormat.Yuv411;
            }

            throw new InvalidOperationException($"Unknown frame format: {format}");
        }

        /// <summary>
        /// Converts to color space.
        /// </summary>
        /// <param name="colorSpace">The color space.</param>
        /// <returns>YuvColorSpace.</returns>
        public static YuvColorSpace ToColorSpace(AVColorSpace colorSpace) {
            // Only BT709 and SMPTE170M are recognised, with SMPTE170M reported as BT601; every
            // other color space, including unspecified, returns Unspecified.
            switch (colorSpace) {
                case AVColorSpace.AVCOL_SPC_BT709:
                    return YuvColorSpace.BT709;

                case AVColorSpace.AVCOL_SPC_SMPTE170M:
                    return YuvColorSpace.BT601;
            }

            return YuvColorSpace.Unspecified;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            Cleanup(true);
            GC.SuppressFinalize(this);
        }

        ~AvCodecFrame() {
            Cleanup(false);
        }

        /// <summary>
        /// Cleanups the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private unsafe void Cleanup(bool disposing) {
            // During shutdown, finalizers skip the native free, so that memory is left to process
            // exit.
            if (!disposing && Environment.HasShutdownStarted)
                return;

            // The pointer is cleared before the free so that a second Dispose or the finalizer
            // sees null and never frees it twice.
            var frame = Frame;
            Frame = null;

            if (frame == null) {
                return;
            }
            ffmpeg.av_frame_free(&frame);
        }
    }
}
