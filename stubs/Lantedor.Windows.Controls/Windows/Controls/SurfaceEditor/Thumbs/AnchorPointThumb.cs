// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Thumbs.AnchorPointThumb (host toolkit, assembly Lantedor.Windows.Controls): the thumb
// dragged to move an anchor point of a shape on a surface editor.
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls.SurfaceEditor.Thumbs
{
    public class AnchorPointThumb : Thumb
    {
    }
}
