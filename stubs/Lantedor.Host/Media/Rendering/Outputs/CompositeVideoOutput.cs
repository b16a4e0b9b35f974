// Stand-in for the host media stack's video output that passes everything to several video outputs (the first one gives the size and snapshots) (Lantedor.Media.Rendering.Outputs.CompositeVideoOutput).
using System;
using System.Drawing;
using System.Linq;
using Lantedor.Media.Events;

namespace Lantedor.Media.Rendering.Outputs
{
    public class CompositeVideoOutput : CompositeOutput, IVideoOutput
    {
        private CompositeVideoOutput(string contextId, Guid mediaType, IVideoOutput[] outputs)
            : base(outputs)
        {
            ContextId = contextId;
            MediaType = mediaType;
            foreach (var output in outputs)
                output.DimensionRefresh += (sender, e) => DimensionRefresh?.Invoke(this, e);
        }

        public string ContextId { get; }

        public Guid MediaType { get; }

        public static CompositeVideoOutput From(string contextId, Guid mediaType, params IVideoOutput[] outputs)
            => new CompositeVideoOutput(contextId, mediaType, outputs);

        private IVideoOutput Primary => (IVideoOutput)Outputs[0];

        public event EventHandler<VideoDimensionRefreshedEventArgs> DimensionRefresh;

        public System.Windows.Size OutputSize => Primary.OutputSize;

        public void Show() => Outputs.Cast<IVideoOutput>().ToList().ForEach(o => o.Show());

        public void Hide() => Outputs.Cast<IVideoOutput>().ToList().ForEach(o => o.Hide());

        public Bitmap SnapShot(bool applyZoomToSnapShot) => Primary.SnapShot(applyZoomToSnapShot);
    }
}
