// Stand-in for the host platform's modal presenter (Lantedor.Windows.Controls.Modal): shows a control in a modal window until the control closes it.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class Modal
    {
        private static readonly Dictionary<Window, EmoMessageBoxInput> s_results = new Dictionary<Window, EmoMessageBoxInput>();

        /// <summary>Shows the control in a modal window over the active window; the answer the control closed it with (None when closed otherwise).</summary>
        public static EmoMessageBoxInput Show(FrameworkElement content)
        {
            var window = new Window
            {
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
            };
            var application = Application.Current;
            var owner = application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
                window.Owner = owner;
            window.ShowDialog();
            EmoMessageBoxInput result;
            if (!s_results.TryGetValue(window, out result))
                result = EmoMessageBoxInput.None;
            s_results.Remove(window);
            return result;
        }

        /// <summary>Closes the modal window that shows the control, with that answer.</summary>
        public static void Close(FrameworkElement content, EmoMessageBoxInput result)
        {
            var window = Window.GetWindow(content);
            if (window == null)
                return;
            s_results[window] = result;
            window.Close();
        }
    }
}
