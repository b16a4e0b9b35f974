// Stand-in for Lantedor.Windows.Controls.NavigationBar (host platform's navigation bar, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class NavigationBar : System.Windows.Controls.ListBox
    {
    }
}
