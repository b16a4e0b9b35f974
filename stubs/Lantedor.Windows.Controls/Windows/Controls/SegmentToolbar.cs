// Stand-in for Lantedor.Windows.Controls.SegmentToolbar (host platform's segmented selector, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class SegmentToolbar : System.Windows.Controls.ListBox, System.IDisposable
    {
        public void Dispose()
        {
        }
    }
}
