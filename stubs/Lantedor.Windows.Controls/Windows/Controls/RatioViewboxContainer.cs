// Stand-in for Lantedor.Windows.Controls.RatioViewboxContainer (host toolkit's container that scales its content, through a Viewbox, at a fixed aspect ratio; assembly Lantedor.Windows.Controls).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class RatioViewboxContainer : ContentControl
    {
    }
}
