namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Reporting.AutoVu.Dialogs;
    using System;
    using System.Windows;
    using PopupWorkspace = Lantedor.Workspace.IWorkspace;

    /// <summary>
    /// Manages errors that occurred during export of license plate reports.
    /// </summary>
    internal sealed class PopupExportErrorTracker : ILprExportErrorTracker
    {
        private readonly IWorkspace m_workspace;

        /// <summary>
        /// Gets the error that occurred.
        /// </summary>
        public LprExportError ExportError { get; set; }

        /// <summary>
        /// Gets a value indicating whether an error has occurred.
        /// </summary>
        public bool HasError => ExportError != LprExportError.None;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupExportErrorTracker"/> class.
        /// </summary>
        /// <param name="workspace">The workspace to use for displaying the error.</param>
        public PopupExportErrorTracker(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            m_workspace = workspace;
        }

        /// <summary>
        /// Displays the error in a modal popup.
        /// </summary>
        public bool Display()
        {
            // Returns false without showing anything when there is no error or no WPF application,
            // such as when no UI is running, so callers can tell whether a popup was queued.
            if (!HasError || Application.Current == null)
            {
                return false;
            }

            // Captured before queuing because the popup runs later on the dispatcher, and Reset
            // may clear ExportError by then.
            var error = ExportError;

            // BeginInvoke queues the popup on the UI thread without blocking, so this can be
            // called from export worker threads.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                using (var dialog = new ReportMessagePopup(error))
                {
                    dialog.Initialize((PopupWorkspace)m_workspace);
                    dialog.Show();
                }
            }));
            return true;
        }

        /// <summary>
        /// Resets the error tracker.
        /// </summary>
        public void Reset()
        {
            // Called when an export starts so an error from an earlier export is not shown again.
            ExportError = LprExportError.None;
        }
    }
}
