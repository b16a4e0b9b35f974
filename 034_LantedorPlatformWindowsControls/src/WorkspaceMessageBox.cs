using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The workspace's message box: the toolkit's <see cref="EmoMessageBox"/> with the workspace's forms of call.
    /// </summary>
    public static class WorkspaceMessageBox
    {
        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image)
        {
            return EmoMessageBox.Show(message, details, title, image);
        }

        public static EmoMessageBoxResult Show(string message, string details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input)
        {
            return EmoMessageBox.Show(message, details, title, subTitle, image, input);
        }

        /// <summary>
        /// A box with a heading above the message and, when <paramref name="checkBoxVisible"/>, the check box's text
        /// after the details.
        /// </summary>
        public static EmoMessageBoxResult Show(string message, string heading, string details, string title, string subTitle, string linkText,
            string checkBoxText, EmoMessageBoxImage image, EmoMessageBoxInput input, bool checkBoxVisible)
        {
            string text = string.IsNullOrEmpty(heading) ? message : heading + "\n\n" + message;
            string more = checkBoxVisible && !string.IsNullOrEmpty(checkBoxText)
                ? (string.IsNullOrEmpty(details) ? checkBoxText : details + "\n\n" + checkBoxText)
                : details;
            return EmoMessageBox.Show(text, more, title, subTitle, image, input);
        }
    }
}
