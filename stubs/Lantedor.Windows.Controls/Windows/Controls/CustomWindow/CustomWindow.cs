// Stand-in for Lantedor.Windows.Controls.CustomWindow.CustomWindow (host platform's themed dialog window, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.CustomWindow
{
    public class CustomWindow : System.Windows.Window, System.IDisposable
    {
        /// <summary>Dialogs are used in using blocks; the window is closed if still open.</summary>
        public void Dispose()
        {
            if (IsLoaded)
                Close();
        }
    }
}
