// Stand-in for Lantedor.Windows.Controls.PriorityStackPanel (host platform's stack panel, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class PriorityStackPanel : System.Windows.Controls.StackPanel
    {
    }
}
