// Stand-in for WPF's System.Windows.Controls.ListBox (tests under Mono): only the type named in fields of types the tests load.
namespace System.Windows.Controls
{
    public class ListBox : Control
    {
    }
}
