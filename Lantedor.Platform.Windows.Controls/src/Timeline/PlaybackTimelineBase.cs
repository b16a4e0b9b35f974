using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Base of the playback timelines: the mouse wheel zooms in (wheel forward) or out (wheel backward), centred on
    /// the pointer's position across <see cref="InternalWidth"/>. A subclass says how it zooms and how wide its
    /// drawing area is.
    /// </summary>
    public abstract class PlaybackTimelineBase : UserControl
    {
        protected PlaybackTimelineBase()
        {
            MouseWheel += OnMouseWheel;
        }

        /// <summary>Width, in pixels, of the area on which the time range is drawn.</summary>
        protected virtual double InternalWidth
        {
            get { return ActualWidth; }
        }

        public abstract void ZoomIn(TimelineZoomInfo zoomInfo);

        public abstract void ZoomOut(TimelineZoomInfo zoomInfo);

        /// <summary>Zooms around the pointer, as a user action, and marks the wheel event handled.</summary>
        protected virtual void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            double width = InternalWidth;
            double relativePosition = width > 0 ? e.GetPosition(this).X / width : 0.5;
            if (relativePosition < 0)
            {
                relativePosition = 0;
            }
            else if (relativePosition > 1)
            {
                relativePosition = 1;
            }

            TimelineZoomInfo zoomInfo = new TimelineZoomInfo(relativePosition, true);
            if (e.Delta > 0)
            {
                ZoomIn(zoomInfo);
            }
            else if (e.Delta < 0)
            {
                ZoomOut(zoomInfo);
            }
            e.Handled = true;
        }
    }
}
