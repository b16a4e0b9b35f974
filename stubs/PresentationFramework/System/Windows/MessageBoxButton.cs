// Stand-in for WPF's System.Windows.MessageBoxButton (tests under Mono).
namespace System.Windows
{
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
}
