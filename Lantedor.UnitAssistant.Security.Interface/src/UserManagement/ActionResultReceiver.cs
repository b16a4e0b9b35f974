/*
 * Waits asynchronously for a single result tied to one request id. The constructor subscribes
 * OnRoutableReceived to the proxy's RoutableReceived event. WaitForResultAsync waits on the
 * semaphore and then returns the stored result. Dispose removes the subscription and disposes the
 * semaphore, so it belongs after waiting ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    internal sealed partial class ActionResultReceiver<TResultAction, TResult> : IDisposable
        where TResultAction : UnitRoutableActionResultBase<TResult>
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly Guid m_requestId;
        /// <summary>
        /// Starts with zero permits, so no wait can complete until something calls Release.
        /// </summary>
        private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(0);

        private TResult m_result;

        public ActionResultReceiver(IDatastoreProxy proxy, Guid requestId)
        {
            m_proxy = proxy;
            m_requestId = requestId;

            m_proxy.RoutableReceived += OnRoutableReceived;
        }

        public void Dispose()
        {
            m_proxy.RoutableReceived -= OnRoutableReceived;
            m_semaphore.Dispose();
        }

        public async Task<TResult> WaitForResultAsync(CancellationToken ct)
        {
            // Cancelling the token throws here and ends the wait without reading m_result.
            await m_semaphore.WaitAsync(ct);
            return m_result;
        }
    }
}
