using System;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// A user control of the workspace's dialogs: it keeps the workspace it was initialized with and is disposed by
    /// its owner.
    /// </summary>
    public class WorkspaceUserControl : UserControl, IDisposable
    {
        private bool m_isDisposed;

        /// <summary>
        /// The workspace the control was initialized with.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The proxy of the workspace; null before the control is initialized.
        /// </summary>
        public IDatastoreProxy Proxy => Workspace?.Proxy;

        protected bool IsDisposed => m_isDisposed;

        /// <summary>
        /// Gives the control its workspace.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }

            Dispose(true);
            m_isDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses release their handlers here; the workspace is let go.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Workspace = null;
            }
        }
    }
}
