// Stand-in for Lantedor.Windows.Controls.WindowsFormsHostEx (host platform's Windows Forms host, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class WindowsFormsHostEx : System.Windows.Forms.Integration.WindowsFormsHost
    {
    }
}
