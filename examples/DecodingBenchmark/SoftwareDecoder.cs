using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Lantedor.Codec.AvCodec;
using Lantedor.Codec.Video;
using Lantedor.Media.Common;
using Lantedor.QuickSync;

namespace DecodingBenchmark
{
    /// <summary>
    /// The decoder this host gives BenchmarkRunner in place of Intel QuickSync, which this machine lacks: FFmpeg's
    /// software decoder through Lantedor.Codec.AvCodec.
    /// </summary>
    public sealed class SoftwareDecoder : INativeQuickSyncDecoder
    {
        private readonly AvCodecNativeDecoder m_decoder;
        private readonly AvCodecFrame m_frame = new AvCodecFrame();

        public SoftwareDecoder(EncodingType encoding, int threadCount)
        {
            m_decoder = new AvCodecNativeDecoder(encoding, threadCount, 0, 3);
        }

        public void Decode(byte[] data, int offset, int length, long frameId, List<Frame> output, Stopwatch stopwatch, CancellationToken token)
        {
            m_decoder.DecodeVideo(data, offset, length, m_frame, frameId, out var finished);
            if (finished)
                output.Add(new Frame(m_frame.PresentationTimeStamp, m_frame.Resolution, m_frame.VideoFrameFormat));
        }

        public void Recycle(Frame frame)
        {
            // The frame holds no decoder memory: the picture stays in the decoder's own frame.
        }

        public void Dispose()
        {
            m_frame.Dispose();
            m_decoder.Dispose();
        }
    }
}
