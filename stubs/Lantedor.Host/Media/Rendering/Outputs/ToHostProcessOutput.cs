// Stand-in for the host media stack's output that hands a player's buffers to the hosting process (here: to the player's sink) (Lantedor.Media.Rendering.Outputs.ToHostProcessOutput).
using System;
using System.Collections.Generic;
using Lantedor.Concurrency;
using Lantedor.Media.Core;
using Lantedor.Media.Events;
using Lantedor.Media.Rendering.Sinks;

namespace Lantedor.Media.Rendering.Outputs
{
    public class ToHostProcessOutput : IMediaOutput
    {
        public ToHostProcessOutput(MediaContext context, MediaUsage usage, IMediaSink sink)
        {
            Context = context;
            Usage = usage;
            Sink = sink;
        }

        public MediaContext Context { get; }

        public MediaUsage Usage { get; }

        public IMediaSink Sink { get; }

        public int BuffersPushed { get; private set; }

        public event EventHandler<FrameReceivedEventArgs> FrameRendered;

        public void Initialize()
        {
        }

        public void PushToOutput(SinkBuffer sinkBuffer)
        {
            BuffersPushed++;
            Sink?.Push(sinkBuffer);
        }

        public void Reset() => BuffersPushed = 0;

        public IEnumerator<IContinuation> DisposeCallflow()
        {
            yield break;
        }
    }
}
