using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Message boxes of the workspace: shown over the workspace's active window, and, with a
    /// timeout, closed on their own once it runs out.
    /// </summary>
    public static class WorkspaceMessageBox
    {
        private static IWorkspace s_workspace;

        /// <summary>The workspace whose windows own the boxes shown from now on.</summary>
        public static IWorkspace Workspace => s_workspace;

        /// <summary>Remembers the workspace whose windows own the boxes shown from now on.</summary>
        public static void Initialize(IWorkspace workspace)
        {
            s_workspace = workspace;
        }

        /// <summary>The window that owns a box: the application's active window, else its main window.</summary>
        private static Window Owner
        {
            get
            {
                var application = Application.Current;
                if (application == null)
                    return null;
                return application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application.MainWindow;
            }
        }

        /// <summary>Shows the message and its details over the workspace's window.</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image)
        {
            return EmoMessageBox.Show(message, details, title, image, Owner);
        }

        /// <summary>
        /// Shows the message and its details over the workspace's window; the box closes by itself
        /// when the timeout runs out (None then, OK when the user closed it first).
        /// </summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, EmoMessageBoxImage image, TimeSpan timeout)
        {
            var text = new TextBlock
            {
                Text = string.Join(Environment.NewLine + Environment.NewLine, new[] { message, details }.Where(part => !string.IsNullOrEmpty(part))),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(12),
            };
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 75, Margin = new Thickness(12), HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(text);

            var box = new Window
            {
                Title = title,
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxWidth = 600,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
            };
            var owner = Owner;
            if (owner != null && owner.IsLoaded)
                box.Owner = owner;
            ok.Click += (sender, e) => box.DialogResult = true;

            var timer = new DispatcherTimer(DispatcherPriority.Normal, box.Dispatcher) { Interval = timeout };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                box.Close();
            };
            timer.Start();
            bool? closedByUser = box.ShowDialog();
            timer.Stop();
            return new EmoMessageBoxResult(closedByUser == true ? EmoMessageBoxInput.OK : EmoMessageBoxInput.None);
        }


        /// <summary>Shows the message, its details, title and subtitle with the given buttons.</summary>
        public static EmoMessageBoxResult Show(string message, string details, string title, string subTitle, EmoMessageBoxImage image, EmoMessageBoxInput input)
        {
            return EmoMessageBox.Show(message, details, title, subTitle, image, input);
        }

        /// <summary>Shows the message and details with up to three buttons (empty text: no button).</summary>
        public static EmoMessageBoxResult Show(string message, string details, string leftButton, string middleButton, string rightButton, EmoMessageBoxImage image, EmoMessageBoxInput input)
        {
            return EmoMessageBox.Show(message, details, leftButton, middleButton, rightButton, image, input);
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
