// Stand-in for the host toolkit's waiting dialog helper (Lantedor.Windows.Controls.WaitingDlg): a modal window with a message while a task runs.
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public static class WaitingDlg
    {
        /// <summary>
        /// Shows the message in a modal window until the task ends, then rethrows the task's exception if it failed.
        /// A missing or finished task shows nothing.
        /// </summary>
        public static void ShowDialogDuringTask(Task task, string message, object messageStyleKey)
        {
            if (task == null)
                return;
            if (!task.IsCompleted)
            {
                var text = new TextBlock { Text = message, Margin = new Thickness(24), TextWrapping = TextWrapping.Wrap };
                if (messageStyleKey != null && text.TryFindResource(messageStyleKey) is Style style)
                    text.Style = style;
                var window = new Window
                {
                    Content = text,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                var application = Application.Current;
                var owner = application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application?.MainWindow;
                if (owner != null && owner.IsLoaded)
                    window.Owner = owner;
                task.ContinueWith(_ => window.Dispatcher.BeginInvoke(new System.Action(window.Close)), TaskScheduler.Default);
                if (!task.IsCompleted)
                    window.ShowDialog();
            }
            task.GetAwaiter().GetResult();
        }
    }
}
