// Stand-in for the host platform's skinned Windows Forms user control (Lantedor.Windows.Forms.Controls.StormUserControl).
namespace Lantedor.Windows.Forms.Controls
{
    public class StormUserControl : System.Windows.Forms.UserControl
    {
    }
}
