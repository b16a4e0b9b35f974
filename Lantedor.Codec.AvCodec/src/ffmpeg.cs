/*
 * Declares P/Invoke entry points into FFmpeg's codec, utility and filter libraries, along with the
 * value structs and opaque handles they pass. Calls follow the C API: allocate a context, open it,
 * push packets or frames, pull results in a send/receive loop, and free through pointer-to-pointer
 * functions. Errors come back as negative ints.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming
namespace Lantedor.AvCodec
{
    /// <summary>
    /// Thin binding of the FFmpeg functions the codec wrappers call, in the FFmpeg.AutoGen style (a static class named
    /// after the library, C names kept). The libraries are Debian's libavcodec, libavfilter and libavutil; the struct
    /// layouts they share with this code are in ffmpeg.layout.cs.
    /// </summary>
    public static unsafe partial class ffmpeg
    {
        /// <summary>FFmpeg's AVERROR macro: POSIX error codes are returned negated.</summary>
        public static int AVERROR(int errnum) => -errnum;

        // libavcodec
        [DllImport(AvCodecLibrary)] public static extern AVCodec* avcodec_find_decoder(AVCodecID id);
        /// <summary>
        /// Returns null when no encoder exists for the id, so check the result before passing it to
        /// avcodec_alloc_context3.
        /// </summary>
        [DllImport(AvCodecLibrary)] public static extern AVCodec* avcodec_find_encoder(AVCodecID id);
        [DllImport(AvCodecLibrary)] public static extern AVCodecContext* avcodec_alloc_context3(AVCodec* codec);
        /// <summary>
        /// Returns 0 on success and a negative error code on failure; options may be null.
        /// </summary>
        [DllImport(AvCodecLibrary)] public static extern int avcodec_open2(AVCodecContext* avctx, AVCodec* codec, AVDictionary** options);
        /// <summary>
        /// Takes the address of the caller's pointer so it can free the context and set that
        /// pointer to null; the other *_free functions here work the same way.
        /// </summary>
        [DllImport(AvCodecLibrary)] public static extern void avcodec_free_context(AVCodecContext** avctx);
        [DllImport(AvCodecLibrary)] public static extern void avcodec_flush_buffers(AVCodecContext* avctx);
        /// <summary>
        /// One send can yield zero or more frames, so avcodec_receive_frame is called in a loop
        /// until it returns AVERROR(EAGAIN) for more input, or AVERROR_EOF after a flush.
        /// </summary>
        [DllImport(AvCodecLibrary)] public static extern int avcodec_send_packet(AVCodecContext* avctx, AVPacket* avpkt);
        [DllImport(AvCodecLibrary)] public static extern int avcodec_receive_frame(AVCodecContext* avctx, AVFrame* frame);
        [DllImport(AvCodecLibrary)] public static extern int avcodec_send_frame(AVCodecContext* avctx, AVFrame* frame);
        [DllImport(AvCodecLibrary)] public static extern int avcodec_receive_packet(AVCodecContext* avctx, AVPacket* avpkt);
        [DllImport(AvCodecLibrary)] public static extern AVPacket* av_packet_alloc();
        [DllImport(AvCodecLibrary)] public static extern void av_packet_free(AVPacket** pkt);
        [DllImport(AvCodecLibrary)] public static extern void av_packet_unref(AVPacket* pkt);

        // libavutil
        [DllImport(AvUtilLibrary)] public static extern AVFrame* av_frame_alloc();
        [DllImport(AvUtilLibrary)] public static extern void av_frame_free(AVFrame** frame);
        [DllImport(AvUtilLibrary)] public static extern int av_frame_get_buffer(AVFrame* frame, int align);
        [DllImport(AvUtilLibrary)] public static extern int av_get_bytes_per_sample(AVSampleFormat sample_fmt);
        [DllImport(AvUtilLibrary)] public static extern int av_log_get_level();
        [DllImport(AvUtilLibrary)] public static extern void av_log_set_level(int level);
        /// <summary>
        /// Native code keeps only the function pointer, so the delegate must stay referenced for as
        /// long as the callback is installed, or it can be collected.
        /// </summary>
        [DllImport(AvUtilLibrary)] public static extern void av_log_set_callback(av_log_set_callback_callback callback);
        /// <summary>
        /// Writes at most line_size bytes of the formatted message into line; print_prefix is read
        /// and updated between calls, so the prefix appears only at the start of a line.
        /// </summary>
        [DllImport(AvUtilLibrary)] public static extern void av_log_format_line(void* ptr, int level, [MarshalAs(UnmanagedType.LPStr)] string fmt, byte* vl, byte* line, int line_size, int* print_prefix);
        [DllImport(AvUtilLibrary)] public static extern byte* av_strdup([MarshalAs(UnmanagedType.LPStr)] string s);

        // libavfilter
        [DllImport(AvFilterLibrary)] public static extern AVFilter* avfilter_get_by_name([MarshalAs(UnmanagedType.LPStr)] string name);
        [DllImport(AvFilterLibrary)] public static extern AVFilterInOut* avfilter_inout_alloc();
        [DllImport(AvFilterLibrary)] public static extern void avfilter_inout_free(AVFilterInOut** inout);
        [DllImport(AvFilterLibrary)] public static extern AVFilterGraph* avfilter_graph_alloc();
        [DllImport(AvFilterLibrary)] public static extern void avfilter_graph_free(AVFilterGraph** graph);
        [DllImport(AvFilterLibrary)] public static extern int avfilter_graph_create_filter(AVFilterContext** filt_ctx, AVFilter* filt, [MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string args, void* opaque, AVFilterGraph* graph_ctx);
        [DllImport(AvFilterLibrary)] public static extern int avfilter_graph_parse_ptr(AVFilterGraph* graph, [MarshalAs(UnmanagedType.LPStr)] string filters, AVFilterInOut** inputs, AVFilterInOut** outputs, void* log_ctx);
        [DllImport(AvFilterLibrary)] public static extern int avfilter_graph_config(AVFilterGraph* graphctx, void* log_ctx);
        [DllImport(AvFilterLibrary)] public static extern void avfilter_free(AVFilterContext* filter);
        /// <summary>
        /// Makes its own reference to the frame's data, so the caller still owns the frame and must
        /// free it.
        /// </summary>
        [DllImport(AvFilterLibrary)] public static extern int av_buffersrc_write_frame(AVFilterContext* ctx, AVFrame* frame);
        /// <summary>
        /// Returns AVERROR(EAGAIN) when the graph needs more input before a frame is ready.
        /// </summary>
        [DllImport(AvFilterLibrary)] public static extern int av_buffersink_get_frame(AVFilterContext* ctx, AVFrame* frame);
    }

    /// <summary>av_log's callback; <c>vl</c> is the native va_list, passed on as it came.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void av_log_set_callback_callback(void* ptr, int level, [MarshalAs(UnmanagedType.LPStr)] string fmt, byte* vl);

    /// <summary>
    /// Two ints in the same order as the C struct; a time base of 1/25 is num 1, den 25.
    /// </summary>
    public struct AVRational
    {
        public int num;
        public int den;
    }

    /// <summary>uint8_t *data[8] of AVFrame.</summary>
    public unsafe struct byte_ptrArray8
    {
        /// <summary>
        /// Eight 8-byte slots, 64 bytes in all, the size of eight pointers in a 64-bit process.
        /// </summary>
        private fixed ulong m_pointers[8];

        /// <summary>
        /// Fixed buffers have no bounds check, so index must be below 8.
        /// </summary>
        public byte* this[uint index]
        {
            get => (byte*)m_pointers[index];
            set => m_pointers[index] = (ulong)value;
        }
    }

    /// <summary>int linesize[8] of AVFrame.</summary>
    public unsafe struct int_array8
    {
        private fixed int m_values[8];

        public int this[uint index]
        {
            get => m_values[index];
            set => m_values[index] = value;
        }
    }

    // Opaque to this code: only pointers to them are handled.
    public struct AVCodec { }
    public struct AVDictionary { }
    public struct AVFilter { }
    public struct AVFilterContext { }
    public struct AVFilterGraph { }
}
