// Stand-in for WPF's System.Windows.UIElement (tests under Mono): only named in the signatures of types the tests load.
namespace System.Windows
{
    public class UIElement : DependencyObject
    {
    }
}
