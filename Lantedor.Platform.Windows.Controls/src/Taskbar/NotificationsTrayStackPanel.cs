using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// The panel of the taskbar's notification tray. <see cref="SystemButtons"/> hands it the workspace once the
    /// panel is loaded; the tray items it holds read the workspace from it.
    /// </summary>
    public class NotificationsTrayStackPanel : StackPanel
    {
        /// <summary>Gets the workspace given to <see cref="Initialize"/>; null until then.</summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>Binds the tray to the workspace.</summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }
    }
}
