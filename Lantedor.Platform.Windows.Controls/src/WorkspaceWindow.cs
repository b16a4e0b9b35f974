using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A dialog window of the workspace: it keeps the workspace and its proxy, follows the proxy while it is
    /// initialized and lets go of it when disposed.
    /// </summary>
    public class WorkspaceWindow : CustomWindow, IDisposable
    {
        private IDatastoreProxy m_proxy;
        private bool m_isProxySubscribed;
        private bool m_isDisposed;
        private bool m_isClosed;

        public WorkspaceWindow()
        {
            IsVisibleChanged += OnIsVisibleChangedHandler;
        }

        /// <summary>
        /// The workspace the window was initialized with.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The proxy of the workspace.
        /// </summary>
        public IDatastoreProxy Proxy => m_proxy;

        protected bool IsDisposed => m_isDisposed;

        /// <summary>
        /// Gives the window its workspace; a second call with another workspace moves the proxy subscription.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            if (ReferenceEquals(Workspace, workspace))
            {
                return;
            }

            if (m_isProxySubscribed)
            {
                UnsubscribeProxy();
                m_isProxySubscribed = false;
            }

            Workspace = workspace;
            m_proxy = workspace?.Proxy;

            if (m_proxy != null)
            {
                SubscribeProxy();
                m_isProxySubscribed = true;
            }
        }

        /// <summary>
        /// Called once <see cref="Proxy"/> is set: subclasses subscribe to its events here.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
        }

        /// <summary>
        /// Called before the proxy is let go (new workspace or disposal).
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
        }

        /// <summary>
        /// Called when the window is shown or hidden.
        /// </summary>
        protected virtual void OnIsVisibleChanged()
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            m_isClosed = true;
            base.OnClosed(e);
            Dispose();
        }

        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            if (disposing)
            {
                IsVisibleChanged -= OnIsVisibleChangedHandler;
                if (m_isProxySubscribed)
                {
                    UnsubscribeProxy();
                    m_isProxySubscribed = false;
                }

                if (!m_isClosed && IsLoaded)
                {
                    Close();
                }
            }
        }

        private void OnIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnIsVisibleChanged();
        }
    }
}
