// Stand-in for the host media stack's output that passes everything to several outputs (Lantedor.Media.Rendering.Outputs.CompositeOutput).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Concurrency;
using Lantedor.Media.Events;
using Lantedor.Media.Rendering.Sinks;

namespace Lantedor.Media.Rendering.Outputs
{
    public class CompositeOutput : IMediaOutput
    {
        protected CompositeOutput(IEnumerable<IMediaOutput> outputs)
        {
            Outputs = outputs.ToList();
            foreach (var output in Outputs)
                output.FrameRendered += (sender, e) => FrameRendered?.Invoke(this, e);
        }

        public IReadOnlyList<IMediaOutput> Outputs { get; }

        public static CompositeOutput From(params IMediaOutput[] outputs) => new CompositeOutput(outputs);

        public event EventHandler<FrameReceivedEventArgs> FrameRendered;

        public void Initialize() => Outputs.ToList().ForEach(o => o.Initialize());

        public void PushToOutput(SinkBuffer sinkBuffer) => Outputs.ToList().ForEach(o => o.PushToOutput(sinkBuffer));

        public void Reset() => Outputs.ToList().ForEach(o => o.Reset());

        public IEnumerator<IContinuation> DisposeCallflow()
        {
            foreach (var output in Outputs)
            {
                var steps = output.DisposeCallflow();
                while (steps.MoveNext())
                    yield return steps.Current;
            }
        }
    }
}
