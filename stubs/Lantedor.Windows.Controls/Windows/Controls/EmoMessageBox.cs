// Stand-in for the host toolkit's message box: shows a WPF MessageBox with the one button given.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class EmoMessageBox
    {
        public static MessageBoxResult Show(string message, string caption, string buttonText, EmoMessageBoxImage image)
            => MessageBox.Show(message, caption, MessageBoxButton.OK, (MessageBoxImage)(int)image);
    }
}
