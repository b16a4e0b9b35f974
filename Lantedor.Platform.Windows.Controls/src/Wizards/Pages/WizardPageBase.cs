namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Workspace.Commands;
    using Lantedor.Epsilon.Common.Interfaces.Commands;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Windows.Controls.Wizards;

    /// <summary>
    /// A base class for all wizard pages.
    /// </summary>
    public class WizardPageBase : Lantedor.Windows.Controls.Wizards.WizardPageBase
    {
        /// <summary>
        /// Gets the IDatastoreProxy for this WizardPage.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WizardPageBase"/> class.
        /// </summary>
        public WizardPageBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WizardPageBase"/> class.
        /// </summary>
        /// <param name="wizardStateMachine">The state machine that is the owner of the page.</param>
        /// <param name="previousDelegate">A delegate that points to the method that returns the previous page.</param>
        /// <param name="nextDelegate">A delegate that points to the method that returns the next page.</param>
        public WizardPageBase(Lantedor.Windows.Controls.Wizards.WizardStateMachine wizardStateMachine, GetPageDelegate previousDelegate, GetPageDelegate nextDelegate)
            : base(wizardStateMachine, previousDelegate, nextDelegate)
        {
        }

        /// <summary>
        /// Override this method to display help for the wizard page.
        /// </summary>
        public override void DisplayHelp()
        {
            // Workspace is set only in Initialize when the state machine depends on a workspace;
            // without that, this throws a NullReferenceException.
            EvaluateCommandEventArgs eval = this.Workspace.CommandManager.EvaluateCommand(WorkspaceCommands.Help, null);
            if (eval.CanExecute)
            {
                this.Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.Help);
            }
        }

        /// <summary>
        /// Call this method before showing the dialog.
        /// </summary>
        public override void Initialize()
        {
            // Other state machine types leave Proxy and Workspace null, and pages that use them
            // then fail.
            if (m_wsm is WorkspaceDependantWizardStateMachine wsm)
            {
                this.Workspace = wsm.Workspace;
                this.Proxy = wsm.Proxy;
            }
        }
    }
}
