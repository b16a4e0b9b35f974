namespace Lantedor.Platform.Windows.Controls.Wizards
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Windows.Controls.Wizards;

    /// <summary>
    /// A wizard state machine that works for a workspace: its pages reach the workspace and its datastore proxy through it.
    /// </summary>
    public abstract class WorkspaceDependantWizardStateMachine : WizardStateMachine
    {
        protected WorkspaceDependantWizardStateMachine(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>Gets the workspace the wizard runs in.</summary>
        public IWorkspace Workspace { get; }

        /// <summary>Gets the workspace's datastore proxy, or null without a workspace.</summary>
        public IDatastoreProxy Proxy => Workspace?.Proxy;
    }
}
