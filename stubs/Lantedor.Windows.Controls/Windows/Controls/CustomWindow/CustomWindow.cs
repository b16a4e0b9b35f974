// Stand-in for Lantedor.Windows.Controls.CustomWindow.CustomWindow (host platform's themed dialog window, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.CustomWindow
{
    public class CustomWindow : System.Windows.Window, System.IDisposable
    {
        public static readonly System.Windows.DependencyProperty TitleBarVisibilityProperty = System.Windows.DependencyProperty.Register(
            nameof(TitleBarVisibility), typeof(System.Windows.Visibility), typeof(CustomWindow), new System.Windows.PropertyMetadata(System.Windows.Visibility.Visible));

        /// <summary>Whether the window's own title bar shows.</summary>
        public System.Windows.Visibility TitleBarVisibility
        {
            get => (System.Windows.Visibility)GetValue(TitleBarVisibilityProperty);
            set => SetValue(TitleBarVisibilityProperty, value);
        }

        /// <summary>Dialogs are used in using blocks; the window is closed if still open.</summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>Closes the window if still open; a derived dialog releases its own resources too.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && IsLoaded)
                Close();
        }

        public CustomWindow()
        {
            Loaded += (sender, e) => OnLoaded();
        }

        /// <summary>Called once the window is loaded; a derived dialog adds its own behaviour.</summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>Whether the window can be minimized; false leaves only the close button (WPF has no resize mode without minimize alone).</summary>
        public bool CanMinimize
        {
            get => ResizeMode != System.Windows.ResizeMode.NoResize;
            set => ResizeMode = value ? System.Windows.ResizeMode.CanResize : System.Windows.ResizeMode.NoResize;
        }
    }
}
