/*
 * Waits for the ChangePasswordResultAction answering one request. The constructor subscribes to
 * the proxy's RoutableReceived event. The handler stores the result of an action whose RequestId
 * matches and releases a semaphore. WaitForResultAsync awaits that semaphore, then returns the
 * stored result. Construct it before sending the request so a quick reply isn't missed, and
 * dispose it to unsubscribe.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    internal sealed class ChangePasswordResultActionReceiver : IDisposable
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly Guid m_requestId;
        /// <summary>
        /// Starts at zero, so WaitForResultAsync blocks until a matching action arrives and each
        /// match adds one count.
        /// </summary>
        private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(0);
        private ChangePasswordResultAction.ChangePasswordResult m_result;

        public ChangePasswordResultActionReceiver(IDatastoreProxy proxy, Guid requestId)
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

        public async Task<ChangePasswordResultAction.ChangePasswordResult> WaitForResultAsync(CancellationToken ct)
        {
            // If the token is cancelled first, this throws OperationCanceledException and no
            // result is read.
            await m_semaphore.WaitAsync(ct);
            return m_result;
        }

        private void OnRoutableReceived(object sender, RoutableReceivedEventArgs e)
        {
            if (e.Routable is ChangePasswordResultAction action && action.RequestId == m_requestId)
            {
                m_result = action.Result;
                m_semaphore.Release();
            }
        }
    }
}
