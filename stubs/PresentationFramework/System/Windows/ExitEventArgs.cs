// Stand-in for WPF's System.Windows.ExitEventArgs (tests under Mono).
namespace System.Windows
{
    public class ExitEventArgs : EventArgs
    {
    }
}
