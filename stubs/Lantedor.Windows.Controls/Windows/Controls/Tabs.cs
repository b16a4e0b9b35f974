// Stand-in for Lantedor.Windows.Controls.Tabs (host platform's tab control, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class Tabs : System.Windows.Controls.TabControl
    {
    }
}
