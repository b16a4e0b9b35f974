using System;
using System.Runtime.InteropServices;
using Lantedor.AvCodec;
using static Lantedor.AvCodec.ffmpeg;
using Lantedor.Media.Common;

// ReSharper disable InconsistentNaming
namespace Lantedor.Codec.AvCodec {
#nullable disable
    /// <summary>
    /// Wraps one native decoder context and packet, plus a yadif deinterlace filter built lazily on
    /// the first DeInterlace call.
    /// </summary>
    public class AvCodecNativeDecoder : IDisposable {
        /// <summary>
        /// Held in a static field so the delegate is not garbage collected while native code can
        /// still call it.
        /// </summary>
        private static readonly unsafe av_log_set_callback_callback LOG_CALLBACK =
            new av_log_set_callback_callback(LogCallBack);

        private unsafe AVCodecContext* m_avCodecContext;
        private unsafe AVFilterContext* m_avFilterSourceContext;
        private unsafe AVFilterContext* m_avFilterSinkContext;
        private unsafe AVFilterGraph* m_filterGraph;
        private unsafe AVPacket* m_packet;
        private bool m_isDisposed;
        private bool m_filterInitialized;

        public unsafe int AvCodecContextHeight => m_avCodecContext->height;

        public unsafe int AvCodecContextWidth => m_avCodecContext->width;
        
        static unsafe void LogCallBack(void* ptr, int level, string fmt, byte* vl) {
            // Messages more verbose than the current library log level are dropped before any
            // formatting is done.
            if (level > av_log_get_level())
                return;

            fmt = fmt.Trim();
            
            if (string.IsNullOrEmpty(fmt))
                return;

            const int lineSize = 2048;
            // The line is formatted into a 2048-byte stack buffer; longer messages are truncated
            // by av_log_format_line.
            var lineBuffer = stackalloc byte[lineSize];
            var printPrefix = 1;
            av_log_format_line(ptr, level, fmt, vl, lineBuffer, lineSize, &printPrefix);
            // The formatted string is read but its result is discarded.
            Marshal.PtrToStringAnsi((IntPtr) lineBuffer);
        }

        #region Properties

        public unsafe PixelAspectRatio AspectRatio {
            get {
                AVRational sample_aspect_ratio = m_avCodecContext->sample_aspect_ratio;

                // As with the frame, a zero term in the context aspect ratio is reported as
                // square.
                if (sample_aspect_ratio.num == 0 || sample_aspect_ratio.den == 0)
                    return PixelAspectRatio.Square;

                return new PixelAspectRatio(sample_aspect_ratio.num, sample_aspect_ratio.den);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AvCodecNativeDecoder"/> class.
        /// </summary>
        /// <param name="encodingType">Type of the encoding.</param>
        /// <param name="threadCount">The thread count.</param>
        /// <param name="errorRecognition">The error recognition.</param>
        /// <param name="errorConcealement">The error concealment.</param>
        /// <exception cref="System.InvalidOperationException">Could not find the decoder associated with codec {encodingType}</exception>
        public unsafe AvCodecNativeDecoder(EncodingType encodingType, int threadCount, int errorRecognition,
            int errorConcealement) {
            Guard.ArgumentNotNegative(threadCount, nameof(threadCount));

            // Any failure after allocation disposes the partly built native state, then rethrows
            // the original exception.
            try {
                var decoder = avcodec_find_decoder(AvCodecFrame.MapToAvCodecId(encodingType));

                if (decoder == null) {
                    throw new InvalidOperationException(
                        $"Could not find the decoder associated with codec {encodingType}");
                }

                // The allocation result is not checked for null before its fields are written.
                m_avCodecContext = avcodec_alloc_context3(decoder);
                m_avCodecContext->thread_count = threadCount;
                m_avCodecContext->workaround_bugs = 1;
                m_avCodecContext->error_concealment = errorConcealement;
                m_avCodecContext->err_recognition = errorRecognition;
                // Cropping is not applied during decoding, so the crop values are kept on the
                // frame and exposed through AvCodecFrame.Cropping.
                m_avCodecContext->apply_cropping = 0;
                var result = avcodec_open2(m_avCodecContext, decoder, null);

                if (result < 0) {
                    throw new InvalidOperationException($"Could not open the codec. Error is {result}");
                }

                m_packet = av_packet_alloc();

                if (m_packet == null) {
                    throw new InvalidOperationException("Could not allocate a packet");
                }
            } catch (Exception) {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AvCodecNativeDecoder"/> class.
        /// </summary>
        ~AvCodecNativeDecoder() {
            Cleanup(false);
        }

        #region IDisposable Members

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
            // The flag is set only after Cleanup, and every public entry point checks it before
            // touching native pointers.
            m_isDisposed = true;
        }

        #endregion

        /// <summary>
        /// Decodes the video.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dataOffset">The data offset.</param>
        /// <param name="dataLen">Length of the input data.</param>
        /// <param name="allocatedFrame">The allocated frame.</param>
        /// <param name="presentationTimeStamp">The presentation timestamp.</param>
        /// <param name="isFrameFinished">True if frame is completely decoded</param>
        /// <returns>The number of bytes decoded</returns>
        public unsafe int DecodeVideo(byte[] data, int dataOffset, int dataLen, AvCodecFrame allocatedFrame,
            long presentationTimeStamp, out bool isFrameFinished) {

            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeDecoder));
            }

            Guard.ArgumentNotNull(allocatedFrame, nameof(allocatedFrame));
            Guard.ArgumentNotNegative(dataOffset, nameof(dataOffset));
            Guard.ArgumentNotNegative(dataLen, nameof(dataLen));

            // The sum of offset and length is compared with data.Length, and both values have
            // already been checked to be non-negative.
            if ((dataOffset + dataLen) > data.Length) {
                throw new ArgumentException(
                    $"Data offset and size will cause data array to go out of bounds. Array size: {data.Length} Data length: {dataLen} Data offset: {dataOffset}");
            }

            int retCode;
            // The whole array is pinned and the offset is added to its address, so an offset
            // equal to the array length, as in a zero-length packet, is accepted.
            fixed (byte* pData = data) {
                // The packet borrows the pinned managed bytes, so it is only valid inside the
                // fixed block; the decoder copies the data on send because the packet is not
                // reference counted.
                m_packet->data = pData + dataOffset;
                m_packet->size = dataLen;
                m_packet->pts = presentationTimeStamp;
                (retCode, isFrameFinished) = Decode(allocatedFrame.Frame);
            }

            return retCode;
        }

        /// <summary>
        /// Decodes the audio.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dataOffset">The data offset.</param>
        /// <param name="dataLen">The length of the data.</param>
        /// <param name="allocatedFrame">The allocated frame.</param>
        /// <param name="isFrameFinished">True if frame is completely decoded</param>
        /// <param name="bytesPerSample">The bytes per sample.</param>
        /// <param name="nbSamples">The nb samples.</param>
        /// <param name="nbChannels">The nb channels.</param>
        /// <param name="sampleRate">The sample rate.</param>
        /// <returns>The number of bytes decoded</returns>
        public unsafe int DecodeAudio(byte[] data, int dataOffset, int dataLen, AvCodecFrame allocatedFrame,
            out bool isFrameFinished, out int bytesPerSample, out int nbSamples, out int nbChannels, out int sampleRate) {

            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeDecoder));
            }

            Guard.ArgumentNotNull(allocatedFrame, nameof(allocatedFrame));
            Guard.ArgumentNotNegative(dataOffset, nameof(dataOffset));
            Guard.ArgumentNotNegative(dataLen, nameof(dataLen));

            if ((dataOffset + dataLen) > data.Length) {
                throw new ArgumentException(
                    $"Data offset and size will cause data array to go out of bounds. Array size: {data.Length} Data length: {dataLen} Data offset: {dataOffset}");
            }

            int retCode;
            fixed (byte* pData = &data[dataOffset]) {
                m_packet->data = pData;
                m_packet->size = dataLen;
                (retCode, isFrameFinished) = Decode(allocatedFrame.Frame);
            }
            
            // These values are read from the frame even when no frame finished, so in that case
            // they reflect whatever the frame held before.
            bytesPerSample = av_get_bytes_per_sample(m_avCodecContext->sample_fmt);
            nbSamples = allocatedFrame.Frame->nb_samples;
            nbChannels = allocatedFrame.Frame->channels;
            sampleRate = allocatedFrame.Frame->sample_rate;
            return retCode;
        }

        /// <summary>
        /// Deinterlaces the specified frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="filteredFrame">The filtered frame.</param>
        /// <returns>Result of deinterlace operation</returns>
        public unsafe int DeInterlace(AvCodecFrame frame, AvCodecFrame filteredFrame) {
            Guard.ArgumentNotNull(frame, nameof(frame));
            Guard.ArgumentNotNull(filteredFrame, nameof(filteredFrame));

            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeDecoder));
            }

            // The filter is built from the first frame's size and format, so later frames must
            // keep that same size and format.
            if (!m_filterInitialized) {
                InitFilter(frame);
            }

            var ret = av_buffersrc_write_frame(m_avFilterSourceContext, frame.Frame);
            
            if (ret < 0) {
                throw new InvalidOperationException(
                    $"Could not add frame to AvFilter source buffer. Error code: {ret}");
            }
            
            // EAGAIN means yadif needs more input before it can produce output, and EOF means no
            // more output; both are returned as negative codes rather than thrown.
            ret = av_buffersink_get_frame(m_avFilterSinkContext, filteredFrame.Frame);
            
            // The EOF check wraps AVERROR_EOF in AVERROR, which is a different value from the
            // plain AVERROR_EOF that Decode compares against.
            if (ret < 0 && 
                (ret != AVERROR(ffmpeg.EAGAIN)) && (ret != AVERROR(ffmpeg.AVERROR_EOF))) {
                throw new InvalidOperationException($"Could not get frame from buffersink. Error code: {ret}");
            }

            return ret;
        }

        /// <summary>
        /// Flushes the codec buffers.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException"></exception>
        public unsafe void FlushBuffers() {
            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeDecoder));
            }
            avcodec_flush_buffers(m_avCodecContext);
        }

        /// <summary>
        /// Initializes the filter.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <exception cref="System.ObjectDisposedException"></exception>
        /// <exception cref="System.InvalidOperationException">
        /// Cannot create filter at {e_FilterName} with following args: {args} Error code: {ret}
        /// or
        /// Unable to create buffer sink at {e_FilterName} Error code: {ret}
        /// or
        /// Error parsing graph. Verify that filter description is correct: {e_Filter_Descr} Error code: {ret}
        /// or
        /// Error configurating formats in the graph at {e_FilterName}, verify that graph was properly parsed. Error code: {ret}
        /// </exception>
        private unsafe void InitFilter(AvCodecFrame frame) {
            if (m_isDisposed) {
                throw new ObjectDisposedException(nameof(AvCodecNativeDecoder));
            }

            if (m_filterInitialized) {
                return;
            }

            const string e_FilterName = "yadif";
            // The yadif options are mode 0, parity -1 and deint 0, which give one output frame per
            // input frame, automatic field order, and deinterlacing applied to every frame.
            const string e_Filter_Descr = e_FilterName + "=0:-1:0";

            const string e_FilterBufferName = "buffer";
            const string e_FilterBuffersinkName = "buffersink";

            int ret;
            var buffer = avfilter_get_by_name(e_FilterBufferName);
            var buffersink = avfilter_get_by_name(e_FilterBuffersinkName);
            var outputs = avfilter_inout_alloc();
            var inputs = avfilter_inout_alloc();
            var timeBase = m_avCodecContext->time_base;

            // When the context has no time base, the inverse of the frame rate is used instead;
            // for example, 25/1 fps gives a time base of 1/25.
            if (timeBase.num == 0 && m_avCodecContext->framerate.num != 0) {
                timeBase = new AVRational {
                    num = m_avCodecContext->framerate.den,
                    den = m_avCodecContext->framerate.num
                };
            }

            var args =
                $"video_size={frame.Width}x{frame.Height}:pix_fmt={frame.Frame->format}:time_base={timeBase.num}/{timeBase.den}:pixel_aspect={m_avCodecContext->sample_aspect_ratio.num}/{m_avCodecContext->sample_aspect_ratio.den}";
            // The graph pointer is kept in a field so Cleanup can free it after the two filter
            // contexts; a graph left by an earlier failed attempt is freed first.
            if (m_filterGraph != null) {
                fixed (AVFilterGraph** graph = &m_filterGraph) {
                    avfilter_graph_free(graph);
                }
                m_avFilterSourceContext = null;
                m_avFilterSinkContext = null;
            }
            var filterGraph = avfilter_graph_alloc();
            m_filterGraph = filterGraph;

            fixed (AVFilterContext** src = &m_avFilterSourceContext) {
                ret = avfilter_graph_create_filter(src, buffer, "in", args, null, filterGraph);
            }

            if (ret < 0) {
                avfilter_inout_free(&inputs);
                avfilter_inout_free(&outputs);
                throw new InvalidOperationException(
                    $"Cannot create filter at {nameof(InitFilter)} with following args: {args} Error code: {ret}");
            }

            fixed (AVFilterContext** sink = &m_avFilterSinkContext) {
                ret = avfilter_graph_create_filter(sink, buffersink, "out", null, null, filterGraph);
            }

            if (ret < 0) {
                avfilter_inout_free(&inputs);
                avfilter_inout_free(&outputs);
                throw new InvalidOperationException(
                    $"Unable to create buffer sink at {nameof(InitFilter)} Error code: {ret}");
            }

            // The naming is inverted as avfilter_graph_parse_ptr requires: "outputs" describes the
            // open input of the sink, and "inputs" describes the open output of the source.
            outputs->name = av_strdup("out");
            outputs->filter_ctx = m_avFilterSinkContext;
            outputs->pad_idx = 0;
            outputs->next = null;

            inputs->name = av_strdup("in");
            inputs->filter_ctx = m_avFilterSourceContext;
            inputs->pad_idx = 0;
            inputs->next = null;

            ret = avfilter_graph_parse_ptr(filterGraph, e_Filter_Descr, &outputs, &inputs, null);
            avfilter_inout_free(&inputs);
            avfilter_inout_free(&outputs);

            if (ret < 0) {
                throw new InvalidOperationException(
                    $"Error parsing graph. Verify that filter description is correct: {e_Filter_Descr}. Error code: {ret}");
            }

            ret = avfilter_graph_config(filterGraph, null);

            if (ret < 0) {
                throw new InvalidOperationException(
                    $"Error configurating formats in the graph at {nameof(InitFilter)}, verify that graph was properly parsed. Error code: {ret}");
            }

            m_filterInitialized = true;
        }
        
        private unsafe (int returnCode, bool isFrameFinished) Decode(AVFrame* frame) {
            // Each call sends exactly one packet and receives at most one frame, so when one
            // packet yields several frames the rest are not read in this call.
            var response = avcodec_send_packet(m_avCodecContext, m_packet);

            // A pending frame blocks the send; it is read first and the packet is sent again.
            if (response == AVERROR(ffmpeg.EAGAIN) && avcodec_receive_frame(m_avCodecContext, frame) >= 0) {
                response = avcodec_send_packet(m_avCodecContext, m_packet);
                return (returnCode: response < 0 && response != ffmpeg.AVERROR_EOF ? response : 0, isFrameFinished: true);
            }
            
            if (response < 0) {
                // Eof means that there is no more output, it should not be considered an error, but the decode
                // cannot move forward. Another send_packet() must not be called.
                return (returnCode: response == ffmpeg.AVERROR_EOF ? 0 : response, isFrameFinished: false); 
            }

            response = avcodec_receive_frame(m_avCodecContext, frame);
            
            // EAGAIN: output is not available in this state - user must try to send new input
            // Eof: the decoder has been fully flushed, and there will be no more output frames.
            if (response < 0 && response != AVERROR(ffmpeg.EAGAIN) &&
                response != ffmpeg.AVERROR_EOF) {
                return (returnCode: response, isFrameFinished: false);
            }
            
            // A successful receive means a frame is ready; EAGAIN and EOF both return 0 with no
            // frame.
            var isFrameFinished = response >= 0;

            return (returnCode: 0, isFrameFinished);
        }

        /// <summary>
        /// Cleanups the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private unsafe void Cleanup(bool disposing) {
            if (!disposing && Environment.HasShutdownStarted)
                return;

            // Freeing through the field's address lets the library set the field to null itself.
            if (m_packet != null) {
                fixed (AVPacket** packet = &m_packet) {
                    av_packet_free(packet);
                }
            }

            if (m_avCodecContext != null) {
                fixed (AVCodecContext** codecContext = &m_avCodecContext) {
                    avcodec_free_context(codecContext);
                }
            }
            
            if (m_avFilterSinkContext != null) {
                avfilter_free(m_avFilterSinkContext);
            }

            if (m_avFilterSourceContext != null) {
                avfilter_free(m_avFilterSourceContext);
            }

            if (m_filterGraph != null) {
                fixed (AVFilterGraph** graph = &m_filterGraph) {
                    avfilter_graph_free(graph);
                }
            }
            
            m_packet = null;
            m_avCodecContext = null;
            m_avFilterSourceContext = null;
            m_avFilterSinkContext = null;
        }
    }
}
