// Stand-in for the host toolkit's message box: shows a WPF MessageBox with the one button given.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class EmoMessageBox
    {
        public static MessageBoxResult Show(string message, string caption, string buttonText, EmoMessageBoxImage image)
            => MessageBox.Show(message, caption, MessageBoxButton.OK, (MessageBoxImage)(int)image);

        /// <summary>As the four-argument form, over the given owner window (none when null).</summary>
        public static MessageBoxResult Show(string message, string caption, string buttonText, EmoMessageBoxImage image, Window owner)
            => owner == null ? Show(message, caption, buttonText, image) : MessageBox.Show(owner, message, caption, MessageBoxButton.OK, (MessageBoxImage)(int)image);
    }
}
