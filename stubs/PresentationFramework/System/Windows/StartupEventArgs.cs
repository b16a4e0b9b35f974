// Stand-in for WPF's System.Windows.StartupEventArgs (tests under Mono).
namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
        public string[] Args { get; } = new string[0];
    }
}
