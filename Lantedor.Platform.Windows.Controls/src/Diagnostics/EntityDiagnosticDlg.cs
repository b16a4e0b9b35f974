namespace Lantedor.Platform.Windows.Controls.Diagnostics
{
    /// <summary>
    /// The dialog that shows an entity diagnostic's view, in the diagnostic's workspace.
    /// </summary>
    public class EntityDiagnosticDlg : WorkspaceWindow
    {
        public EntityDiagnosticDlg(EntityDiagnostic diagnostic)
        {
            Diagnostic = diagnostic;
            Content = diagnostic.Viewer;
            Initialize(diagnostic.Workspace);
        }

        /// <summary>
        /// The diagnostic the dialog shows.
        /// </summary>
        public EntityDiagnostic Diagnostic { get; }
    }
}
