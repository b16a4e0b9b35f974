// Stand-in for WPF's System.Windows.Window (tests under Mono): never shown.
namespace System.Windows
{
    public class Window
    {
    }
}
