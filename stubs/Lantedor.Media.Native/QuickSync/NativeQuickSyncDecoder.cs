// Stand-in for the platform's Intel QuickSync wrapper (Lantedor.QuickSync). There is no Intel Media SDK here:
// creating a decoder fails.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Lantedor.Codec.Video;
using Lantedor.Media.Common;

namespace Lantedor.QuickSync
{
    public sealed class NativeQuickSyncDecoder : INativeQuickSyncDecoder
    {
        public NativeQuickSyncDecoder(int adapter, PerformanceMode mode, EncodingType encoding)
        {
            throw new NotSupportedException($"No Intel QuickSync decoder on this machine ({encoding}).");
        }

        public void Decode(byte[] data, int offset, int length, long frameId, List<Frame> output, Stopwatch stopwatch, CancellationToken token)
            => throw new NotSupportedException();

        public void Recycle(Frame frame)
        {
        }

        public void Dispose()
        {
        }
    }
}
