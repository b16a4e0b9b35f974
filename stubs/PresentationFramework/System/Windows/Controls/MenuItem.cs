// Stand-in for WPF's System.Windows.Controls.MenuItem (tests under Mono): only named in the signatures of types the tests load.
namespace System.Windows.Controls
{
    public class MenuItem : UIElement
    {
    }
}
