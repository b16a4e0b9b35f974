// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Thumbs.MovedEventArgs (host platform's notice that a surface element was moved, assembly Lantedor.Windows.Controls).
using System.ComponentModel;
using System.Windows;

namespace Lantedor.Windows.Controls.SurfaceEditor.Thumbs
{
    public class MovedEventArgs : HandledEventArgs
    {
        public MovedEventArgs(Rect oldBox, Rect newBox)
        {
            OldBox = oldBox;
            NewBox = newBox;
        }

        public Rect OldBox { get; }

        public Rect NewBox { get; set; }
    }
}
