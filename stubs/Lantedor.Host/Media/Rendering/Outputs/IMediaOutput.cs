// Stand-in for the host media stack's output of a media player (Lantedor.Media.Rendering.Outputs.IMediaOutput).
using System;
using System.Collections.Generic;
using Lantedor.Concurrency;
using Lantedor.Media.Events;
using Lantedor.Media.Rendering.Sinks;

namespace Lantedor.Media.Rendering.Outputs
{
    public interface IMediaOutput
    {
        event EventHandler<FrameReceivedEventArgs> FrameRendered;

        void Initialize();

        void PushToOutput(SinkBuffer sinkBuffer);

        void Reset();

        IEnumerator<IContinuation> DisposeCallflow();
    }
}
