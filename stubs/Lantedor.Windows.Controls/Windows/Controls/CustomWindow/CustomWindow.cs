// Stand-in for Lantedor.Windows.Controls.CustomWindow.CustomWindow (host platform's themed dialog window, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.CustomWindow
{
    public class CustomWindow : System.Windows.Window
    {
    }
}
