// Stand-in for the host media stack's video output of a media player (Lantedor.Media.Rendering.Outputs.IVideoOutput).
using System;
using System.Drawing;
using Lantedor.Media.Events;

namespace Lantedor.Media.Rendering.Outputs
{
    public interface IVideoOutput : IMediaOutput
    {
        event EventHandler<VideoDimensionRefreshedEventArgs> DimensionRefresh;

        System.Windows.Size OutputSize { get; }

        void Show();

        void Hide();

        Bitmap SnapShot(bool applyZoomToSnapShot);
    }
}
