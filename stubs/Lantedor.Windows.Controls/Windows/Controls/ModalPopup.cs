// Stand-in for Lantedor.Windows.Controls.ModalPopup (host platform's modal popup, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class ModalPopup : System.Windows.Controls.ContentControl
    {
    }
}
