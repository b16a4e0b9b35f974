// Stand-in for Lantedor.Windows.Controls.Switch (host platform's on/off switch, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class Switch : System.Windows.Controls.Primitives.ToggleButton
    {
    }
}
