/*
 * Base for facades that need a cancellation token tied to the unit assistant role's availability.
 * The constructor watches the role entity named by the system configuration's UnitAssistantId.
 * Whenever the watcher reports the role as not running, RoleOfflineCts is cancelled and replaced,
 * so work holding the old token stops while later work gets a fresh token. Dispose detaches the
 * handler, then cancels and disposes the current source.
 */
using System;
using System.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.UnitAssistant.Interface.Entity;

namespace Lantedor.UnitAssistant.Interface.Common
{
    /// <summary>
    /// Base class for Unit Assistant facades.
    /// </summary>
    /// <remarks>
    /// Implements IDisposable to clean up CancellationTokenSources.
    /// <para>
    /// CancellationTokenSources MUST be disposed to release the resources they hold.
    /// </para>
    /// </remarks>
    public abstract class UnitAssistantFacade : IDisposable
    {
        private readonly IEntityRunningStateWatcher m_roleRunningStateWatcher;
        private bool m_isDisposed;

        protected UnitAssistantFacade(IDatastoreProxy proxy)
        {
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            Proxy = proxy;
            RoleOfflineCts = new CancellationTokenSource();
            m_roleRunningStateWatcher = new EntityRunningStateWatcher(Proxy, Proxy.EntityManager.SystemConfiguration.UnitAssistantId);
            m_roleRunningStateWatcher.RunningStateChanged += OnRoleRunningStateChanged;
        }

        protected IDatastoreProxy Proxy { get; }
        protected CancellationTokenSource RoleOfflineCts { get; private set; }
 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (m_isDisposed)
            {
                return; //already disposed
            }
            
            m_isDisposed = true;

            if (isDisposing)
            {
                // Cleanup if isDisposing is true only!
                m_roleRunningStateWatcher.RunningStateChanged -= OnRoleRunningStateChanged;
                RoleOfflineCts.Cancel();
                RoleOfflineCts.Dispose();
            }
        }


        private void OnRoleRunningStateChanged(object sender, EventArgs e)
        {
            // Only a change to not running acts; a return to running keeps the current source.
            if (!m_roleRunningStateWatcher.IsRunning)
            {
                // The new source is stored before the old one is cancelled, so any callback run by
                // Cancel that reads RoleOfflineCts sees the fresh token.
                var oldToken = RoleOfflineCts;
                RoleOfflineCts = new CancellationTokenSource();
                oldToken.Cancel();
                oldToken.Dispose();
            }
        }
    }
}
