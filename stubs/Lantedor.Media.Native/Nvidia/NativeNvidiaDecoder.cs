// Stand-in for the platform's NVDEC wrapper (Lantedor.Nvidia). There is no NVIDIA decoder here: creating one fails.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Lantedor.Media.Common;

namespace Lantedor.Nvidia
{
    public sealed class NativeNvidiaDecoder : INativeNvidiaDecoder
    {
        public NativeNvidiaDecoder(string name, ICudaContext context, EncodingType encoding, int surfaceCount, NativeCudaFramePool pool)
        {
            throw new NotSupportedException($"No NVIDIA video decoder on this machine ({encoding}).");
        }

        public List<DecodedCudaFrame> DecodeFrame(byte[] data, int offset, int length, long frameId, Stopwatch stopwatch, CancellationToken token)
            => throw new NotSupportedException();

        public void Dispose()
        {
        }
    }
}
