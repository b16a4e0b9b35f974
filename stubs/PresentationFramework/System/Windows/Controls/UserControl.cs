// Stand-in for WPF's System.Windows.Controls.UserControl (tests under Mono): only the base of controls named in fields of types the tests load.
namespace System.Windows.Controls
{
    public class UserControl : Control
    {
    }
}
