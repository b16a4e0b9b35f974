// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Thumbs.ResizedEventArgs (host platform's notice that a surface element was resized, assembly Lantedor.Windows.Controls).
using System.ComponentModel;
using System.Windows;

namespace Lantedor.Windows.Controls.SurfaceEditor.Thumbs
{
    public class ResizedEventArgs : HandledEventArgs
    {
        public ResizedEventArgs(Rect oldSize, Rect newSize)
        {
            OldSize = oldSize;
            NewSize = newSize;
        }

        public Rect OldSize { get; }

        public Rect NewSize { get; set; }

        public ResizedEventArgs(Rect oldSize, Rect newSize, ResizeAxis axis, ChangeOrigin origin)
            : this(oldSize, newSize)
        {
            Axis = axis;
            Origin = origin;
        }

        public ResizeAxis Axis { get; }

        /// <summary>What made the change (the mouse by default).</summary>
        public ChangeOrigin Origin { get; }
    }
}
