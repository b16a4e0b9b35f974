// Stand-in for the platform's NVDEC wrapper (Lantedor.Nvidia): a hardware video decoder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Lantedor.Nvidia
{
    public interface INativeNvidiaDecoder : IDisposable
    {
        /// <summary>Decodes one encoded frame; returns the frames that came out (none while the decoder buffers).</summary>
        List<DecodedCudaFrame> DecodeFrame(byte[] data, int offset, int length, long frameId, Stopwatch stopwatch, CancellationToken token);
    }
}
