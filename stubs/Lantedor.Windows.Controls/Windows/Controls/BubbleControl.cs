// Stand-in for Lantedor.Windows.Controls.BubbleControl (host toolkit's speech-bubble popup content, assembly Lantedor.Windows.Controls).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class BubbleControl : ContentControl
    {
    }
}
