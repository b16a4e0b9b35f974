// Stand-in for the host platform's WPF toolkit message box (Lantedor.Windows.Controls.EmoMessageBox): shown through
// the framework's MessageBox, the details appended to the message.
using System.Globalization;
using System.Windows;
using System.Windows.Documents;

namespace Lantedor.Windows.Controls
{
    public static class EmoMessageBox
    {
        public static CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        public static void SetCurrentCulture(CultureInfo culture)
        {
            CurrentCulture = culture;
        }

        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image)
            => Show(message, details, title, string.Empty, image, EmoMessageBoxInput.OK);

        public static EmoMessageBoxResult Show(string message, string details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input)
            => ShowCore(null, Join(message, subTitle, details), title, image, input);

        public static EmoMessageBoxResult Show(string message, FlowDocument details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input, Window owner)
        {
            string text = details == null ? null : new TextRange(details.ContentStart, details.ContentEnd).Text;
            return ShowCore(owner, Join(message, subTitle, text), title, image, input);
        }

        private static string Join(params string[] parts)
        {
            return string.Join("\n\n", System.Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
        }

        private static EmoMessageBoxResult ShowCore(Window owner, string text, string title, EmoMessageBoxImage image, EmoMessageBoxInput input)
        {
            var buttons = input == EmoMessageBoxInput.YesNo ? MessageBoxButton.YesNo
                : input == EmoMessageBoxInput.YesNoCancel ? MessageBoxButton.YesNoCancel
                : input == EmoMessageBoxInput.ButtonsOkCancel || input == EmoMessageBoxInput.DeleteCancel ? MessageBoxButton.OKCancel
                : MessageBoxButton.OK;
            var icon = Icon(image);
            var result = owner != null ? MessageBox.Show(owner, text, title, buttons, icon) : MessageBox.Show(text, title, buttons, icon);
            switch (result)
            {
                case MessageBoxResult.OK: return new EmoMessageBoxResult(input == EmoMessageBoxInput.DeleteCancel ? EmoMessageBoxInput.Delete : EmoMessageBoxInput.OK);
                case MessageBoxResult.Yes: return new EmoMessageBoxResult(EmoMessageBoxInput.Yes);
                case MessageBoxResult.No: return new EmoMessageBoxResult(EmoMessageBoxInput.No);
                case MessageBoxResult.Cancel: return new EmoMessageBoxResult(EmoMessageBoxInput.Cancel);
                default: return new EmoMessageBoxResult(EmoMessageBoxInput.None);
            }
        }
        private static MessageBoxImage Icon(EmoMessageBoxImage image)
        {
            return image == EmoMessageBoxImage.Error ? MessageBoxImage.Error
                : image == EmoMessageBoxImage.Warning ? MessageBoxImage.Warning
                : image == EmoMessageBoxImage.Information ? MessageBoxImage.Information
                : image == EmoMessageBoxImage.Question ? MessageBoxImage.Question : MessageBoxImage.None;
        }

        /// <summary>As the four-argument form, over the given owner window (none when null).</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image, Window owner)
            => ShowCore(owner, Join(message, details), title, image, EmoMessageBoxInput.OK);

        /// <summary>Shows the exception's message, its details below.</summary>
        public static void ShowException(System.Exception exception)
            => ShowException(null, exception);

        public static void ShowException(string title, System.Exception exception)
        {
            var details = BuildFlowDocumentFromException(exception, null);
            Show(exception?.Message, details, title, string.Empty, EmoMessageBoxImage.Error, EmoMessageBoxInput.OK, null);
        }

        /// <summary>The exception (type, message, stack, inner exceptions) as a document, then the path of the log it was written to.</summary>
        public static FlowDocument BuildFlowDocumentFromException(System.Exception exception, string logPath)
        {
            var document = new FlowDocument();
            for (var e = exception; e != null; e = e.InnerException)
            {
                document.Blocks.Add(new Paragraph(new Run(e.GetType().FullName + ": " + e.Message)));
                if (!string.IsNullOrEmpty(e.StackTrace))
                {
                    document.Blocks.Add(new Paragraph(new Run(e.StackTrace)));
                }
            }
            if (!string.IsNullOrEmpty(logPath))
            {
                document.Blocks.Add(new Paragraph(new Run(logPath)));
            }
            return document;
        }

        /// <summary>As the form with a document of details, the details given as text.</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input, Window owner)
            => ShowCore(owner, Join(message, subTitle, details), title, image, input);

        /// <summary>As the six-argument form with an OK button.</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, string subTitle, EmoMessageBoxImage image)
            => Show(message, details, title, subTitle, image, EmoMessageBoxInput.OK);

        /// <summary>A box with two labelled buttons (answers Yes for the left one, No for the right one).</summary>
        public static EmoMessageBoxResult Show(string message, string details, string leftButton, string rightButton)
            => ShowLabelled(message, details, EmoMessageBoxImage.None, leftButton, null, rightButton);

        /// <summary>A box with three labelled buttons (answers Yes for the left one, Cancel for the middle one, No for the right one).</summary>
        public static EmoMessageBoxResult Show(string message, string details, string leftButton, string middleButton, string rightButton)
            => ShowLabelled(message, details, EmoMessageBoxImage.None, leftButton, middleButton, rightButton);

        public static EmoMessageBoxResult Show(string message, string details, string leftButton, string middleButton, string rightButton, EmoMessageBoxImage image)
            => ShowLabelled(message, details, image, leftButton, middleButton, rightButton);

        /// <summary>As the form with three labelled buttons; the button set given is not used (the labels say which buttons show).</summary>
        public static EmoMessageBoxResult Show(string message, string details, string leftButton, string middleButton, string rightButton, EmoMessageBoxImage image, EmoMessageBoxInput input)
            => ShowLabelled(message, details, image, leftButton, middleButton, rightButton);

        /// <summary>
        /// The framework's box cannot label its buttons: the labels are listed under the message against the buttons that stand
        /// for them (Yes for the left one, Cancel for the middle one, No for the right one).
        /// </summary>
        private static EmoMessageBoxResult ShowLabelled(string message, string details, EmoMessageBoxImage image, string leftButton, string middleButton, string rightButton)
        {
            bool hasMiddle = !string.IsNullOrEmpty(middleButton);
            string labels = "Yes: " + leftButton + (hasMiddle ? "\nCancel: " + middleButton : string.Empty) + "\nNo: " + rightButton;
            return ShowCore(null, Join(message, details, labels), null, image, hasMiddle ? EmoMessageBoxInput.YesNoCancel : EmoMessageBoxInput.YesNo);
        }

        /// <summary>A box with one button (the framework's OK button stands for the labelled one).</summary>
        public static EmoMessageBoxResult Show(EmoMessageBoxImage imageType, string text, string title, string buttonText)
            => ShowCore(null, text, title, imageType, EmoMessageBoxInput.OK);

        /// <summary>A box whose details are a document, with one button (the framework's OK button stands for the labelled one).</summary>
        public static EmoMessageBoxResult Show(string text, FlowDocument details, string buttonText, EmoMessageBoxImage imageType)
            => Show(text, details, null, string.Empty, imageType, EmoMessageBoxInput.OK, null);

        /// <summary>As the four-argument form over the given owner window; the framework's box shows no custom icon.</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image, Window owner, System.Windows.Media.ImageSource icon)
            => Show(message, details, title, image, owner);

        public static EmoMessageBoxResult Show(string message, FlowDocument details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input)
            => Show(message, details, title, subTitle, image, input, null);

        /// <summary>As the form with three labelled buttons, the details given as a document.</summary>
        public static EmoMessageBoxResult Show(string message, FlowDocument details, string leftButton, string middleButton, string rightButton, EmoMessageBoxImage image)
            => ShowLabelled(message, details == null ? null : new TextRange(details.ContentStart, details.ContentEnd).Text, image, leftButton, middleButton, rightButton);
    }
}
