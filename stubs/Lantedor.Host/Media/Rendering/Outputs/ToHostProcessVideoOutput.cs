// Stand-in for the host media stack's video output that hands a player's buffers to the hosting process (here: to the player's sink) (Lantedor.Media.Rendering.Outputs.ToHostProcessVideoOutput).
using System;
using System.Drawing;
using Lantedor.Media.Core;
using Lantedor.Media.Core.MediaPlayer;
using Lantedor.Media.Events;
using Lantedor.Media.Rendering.Sinks;

namespace Lantedor.Media.Rendering.Outputs
{
    public class ToHostProcessVideoOutput : ToHostProcessOutput, IVideoOutput
    {
        public ToHostProcessVideoOutput(MediaContext context, RenderingSpecifications renderingSpecifications, MediaUsage usage, IMediaSink sink)
            : base(context, usage, sink)
        {
            RenderingSpecifications = renderingSpecifications;
        }

        public RenderingSpecifications RenderingSpecifications { get; }

        public bool IsShown { get; private set; }

        public event EventHandler<VideoDimensionRefreshedEventArgs> DimensionRefresh
        {
            add { }
            remove { }
        }

        public System.Windows.Size OutputSize => System.Windows.Size.Empty;

        public void Show() => IsShown = true;

        public void Hide() => IsShown = false;

        /// <summary>The hosting process takes its own snapshots: none here.</summary>
        public Bitmap SnapShot(bool applyZoomToSnapShot) => null;
    }
}
