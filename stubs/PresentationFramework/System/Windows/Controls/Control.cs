// Stand-in for WPF's System.Windows.Controls.Control (tests under Mono): only the base of controls whose nested types or fields the tests load.
namespace System.Windows.Controls
{
    public class Control : UIElement
    {
    }
}
