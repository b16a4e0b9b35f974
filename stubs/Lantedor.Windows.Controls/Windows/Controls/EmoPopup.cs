// Stand-in for Lantedor.Windows.Controls.EmoPopup (host platform's themed popup, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class EmoPopup : System.Windows.Controls.Primitives.Popup
    {
    }
}
