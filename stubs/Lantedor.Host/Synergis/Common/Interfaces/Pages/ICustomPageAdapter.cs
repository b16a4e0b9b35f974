// Stand-in for the host platform's adapter through which a custom task supplies its page.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomPageAdapter : System.IDisposable
    {
        /// <summary>The task type the adapter belongs to.</summary>
        System.Guid Type { get; }

        /// <summary>The object the custom task made (what the adapter adapts).</summary>
        object Instance { get; }

        /// <summary>The view the task shows in the page (null: none yet).</summary>
        System.Windows.UIElement View { get; }

        /// <summary>Gives the adapter the workspace and the page it is shown in.</summary>
        void Attach(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, ICustomPage page);

        /// <summary>Whether the task can be saved as a task.</summary>
        bool CanSave();

        /// <summary>The task's state, saved with the page.</summary>
        byte[] Serialize();

        /// <summary>Restores the state <see cref="Serialize"/> gave.</summary>
        void Deserialize(byte[] data);

        void OnActivated(Lantedor.Workspace.Monitors.IMonitor monitor);

        void OnDeactivated(Lantedor.Workspace.Monitors.IMonitor monitor);
    }
}
