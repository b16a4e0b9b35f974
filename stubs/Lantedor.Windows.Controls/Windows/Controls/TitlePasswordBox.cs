// Stand-in for Lantedor.Windows.Controls.TitlePasswordBox (host platform's password box with a title, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class TitlePasswordBox : System.Windows.Controls.Control
    {
    }
}
