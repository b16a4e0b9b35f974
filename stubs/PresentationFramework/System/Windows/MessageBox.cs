// Stand-in for WPF's System.Windows.MessageBox (tests under Mono): nobody is there to answer, so a
// question is answered No (and a notice OK).
namespace System.Windows
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText, string caption) => MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.No;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
            Show(messageBoxText, caption, button);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
            Show(messageBoxText, caption, button);
    }
}
