using System;
using Lantedor.AvCodec;
using static Lantedor.AvCodec.ffmpeg;
using Lantedor.Media.Common;
using Lantedor.Memory;

// ReSharper disable InconsistentNaming

namespace Lantedor.Codec.AvCodec {
#nullable disable
    /// <summary>
    /// Encodes one frame per call into a pooled buffer; the codec time base is fixed at 1/30,
    /// derived from FrameRate.
    /// </summary>
    public class AvCodecNativeEncoder : IDisposable {
        
        /// <summary>
        /// The frame rate value, fixed to 30fps
        /// </summary>
        private static readonly AVRational FrameRate = new AVRational {
            num = 30,
            den = 1
        };
        
        /// <summary>
        /// The packet
        /// </summary>
        private unsafe AVPacket* m_avPacket;

        /// <summary>
        /// The codec context
        /// </summary>
        private unsafe AVCodecContext* m_avCodecContext;

        /// <summary>
        /// The buffer pool
        /// </summary>
        private readonly ISharedBufferPool m_bufferPool;

        /// <summary>
        /// The is disposed
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AvCodecNativeEncoder" /> class.
        /// </summary>
        /// <param name="encodingType">Type of the encoding.</param>
        /// <param name="inputFrameFormat">The input frame format.</param>
        /// <param name="frameSize">The frame dimension.</param>
        /// <param name="bufferPool">The buffer pool.</param>
        /// <exception cref="InvalidOperationException">
        /// Cannot find the encoder for type {encodingType}
        /// or
        /// Could not open the codec. Encoding Type: {encodingType}. Frame format: {inputFrameFormat}
        /// or
        /// Cannot allocate packet.
        /// </exception>
        public unsafe AvCodecNativeEncoder(EncodingType encodingType, VideoFrameFormat inputFrameFormat,
            VideoFrameDimension frameSize, ISharedBufferPool bufferPool) {

            // The limits are checked on the stride resolution, but the encoder is sized from the
            // cropped buffer resolution.
            Guard.ArgumentInRange(0, 100000, frameSize.StrideResolution.Width, nameof(frameSize.StrideResolution.Width));
            Guard.ArgumentInRange(0, 100000, frameSize.StrideResolution.Height, nameof(frameSize.StrideResolution.Height));
            Guard.ArgumentNotNull(bufferPool, nameof(bufferPool));

            m_bufferPool = bufferPool;

            try {
                var codec = avcodec_find_encoder(AvCodecFrame.MapToAvCodecId(encodingType));

                if (codec == null) {
                    throw new InvalidOperationException($"Cannot find the encoder for type {encodingType}");
                }

                m_avCodecContext = avcodec_alloc_context3(codec);

                var resolution = frameSize.CroppedBufferResolution;
                m_avCodecContext->width = resolution.Width;
                m_avCodecContext->height = resolution.Height;
                m_avCodecContext->sample_aspect_ratio = new AVRational {
                    num = frameSize.PixelAspectRatio.Numerator,
                    den = frameSize.PixelAspectRatio.Denominator
                };
                // The time base is the inverse of the 30/1 frame rate, so frame timestamps count in
                // units of 1/30 second.
                m_avCodecContext->time_base = new AVRational { num = FrameRate.den, den = FrameRate.num };
                m_avCodecContext->pix_fmt =
                    AvCodecFrame.ToAvPixelFormat(AvCodecFrame.ToAvFrameFormat(inputFrameFormat), encodingType);
                
                if (avcodec_open2(m_avCodecContext, codec, null) < 0) {
                  throw new InvalidOperationException(
                      $"Could not open the codec. Encoding Type: {encodingType}. Frame format: {inputFrameFormat}");
                }

                m_avPacket = av_packet_alloc();

                if (m_avPacket == null) {
                    throw new InvalidOperationException("Cannot allocate packet.");
                }
            }
            catch (Exception) {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AvCodecNativeEncoder"/> class.
        /// </summary>
        ~AvCodecNativeEncoder() {
            Cleanup(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            if (m_isDisposed) {
                return;
            }

            Cleanup(true);
            GC.SuppressFinalize(this);
            m_isDisposed = true;
        }

        /// <summary>
        ///     Encodes video.
        /// </summary>
        /// <param name="allocatedFrame">The allocated frame.</param>
        /// <returns>IBuffer.</returns>
        /// <exception cref="System.ObjectDisposedException">AvCodecNativeEncoder</exception>
        /// <exception cref="System.InvalidOperationException">AvCodec encode error code : {(result, packetReady)}</exception>
        public unsafe IBuffer EncodeVideo(AvCodecFrame allocatedFrame) {
            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeEncoder));
            }
            (var result, var packetReady) = Encode(allocatedFrame.Frame);
            // The first call that returns an error code throws, with the result and readiness
            // shown in the message.
            if (result < 0) {
                throw new InvalidOperationException($"AvCodec encode error code : {(result, packetReady)}");
            }

            if (!packetReady) { // Packet is not ready, return empty buffer
                // Returns null rather than an empty buffer while the encoder is still waiting for
                // more input.
                return null;
            }

            var bytesEncoded = m_avPacket->size;
            // The pooled buffer may be larger than the packet; only the first bytesEncoded bytes
            // hold encoded data.
            var buffer = m_bufferPool.GetBuffer(bytesEncoded, nameof(AvCodecNativeEncoder));
            System.Runtime.InteropServices.Marshal.Copy((IntPtr) m_avPacket->data, buffer.Data, 0, bytesEncoded);
            // The packet is unreferenced only after its bytes have been copied, so that it can be
            // reused by the next receive.
            av_packet_unref(m_avPacket); // De-allocate the packet.
            return buffer;
        }

        /// <summary>
        /// Encodes the specified allocated frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <returns>The return code and whether a packet is ready</returns>
        private unsafe (int returnCode, bool packetReady) Encode(AVFrame* frame) {
            var response = avcodec_send_frame(m_avCodecContext, frame);
            
            if (response < 0) {
                return (returnCode: response, false);
            }

            response = avcodec_receive_packet(m_avCodecContext, m_avPacket);
            // Only one packet is received per frame sent, so any extra packets the encoder
            // produces stay queued inside it.
            var packetReady = response == 0;
            
            // EAGAIN is not an actual error, it just means we need to send more input.
            return response == AVERROR(EAGAIN) ? (returnCode: 0, packetReady: packetReady) : (returnCode: response, packetReady: packetReady);
        }

        /// <summary>
        /// Cleanups the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private unsafe void Cleanup(bool disposing) {
            if (!disposing && Environment.HasShutdownStarted)
                return;

            if (m_avPacket != null) {
                fixed (AVPacket** packet = &m_avPacket) {
                    av_packet_free(packet);
                }
            }

            if (m_avCodecContext != null) {
                fixed (AVCodecContext** codecContext = &m_avCodecContext) {
                    avcodec_free_context(codecContext);
                }
            }
            
            m_avCodecContext = null;
            m_avPacket = null;
        }
    }
}
