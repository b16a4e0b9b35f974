// Stand-in for the platform's Intel QuickSync wrapper (Lantedor.QuickSync): a hardware video decoder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Lantedor.Codec.Video;

namespace Lantedor.QuickSync
{
    public interface INativeQuickSyncDecoder : IDisposable
    {
        /// <summary>Decodes one encoded frame and adds the frames that came out to <paramref name="output"/>.</summary>
        void Decode(byte[] data, int offset, int length, long frameId, List<Frame> output, Stopwatch stopwatch, CancellationToken token);

        /// <summary>Gives a frame from Decode back to the decoder's pool.</summary>
        void Recycle(Frame frame);
    }
}
