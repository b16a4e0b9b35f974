using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A dialog window that browses what a connected server holds (its folders and files).
    /// </summary>
    public class OnlineWindow : CustomWindow
    {
    }
}
