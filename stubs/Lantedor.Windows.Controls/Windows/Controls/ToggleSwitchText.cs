// Stand-in for Lantedor.Windows.Controls.ToggleSwitchText (host toolkit's on/off switch that shows a text beside it, assembly Lantedor.Windows.Controls).
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls
{
    public class ToggleSwitchText : ToggleButton
    {
    }
}
