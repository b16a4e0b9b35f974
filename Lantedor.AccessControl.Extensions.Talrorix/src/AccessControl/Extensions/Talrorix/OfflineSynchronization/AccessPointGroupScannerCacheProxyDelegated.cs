/*
 * Forwards each scanner question to the wrapped scanner inside a work item on the update queue of
 * the proxy's entity manager, and returns the answer as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Asks the scanner it wraps on the proxy's update thread (directory entities are read there), the whole
    /// answer at once, unless the synchronisation was cancelled.
    /// </summary>
    public sealed class AccessPointGroupScannerCacheProxyDelegated : IAccessPointGroupScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IAccessPointGroupScanner m_inner;
        private readonly CancellationToken m_cancellationToken;

        public AccessPointGroupScannerCacheProxyDelegated(IDatastoreProxy proxy, IAccessPointGroupScanner inner, CancellationToken cancellationToken)
        {
            m_proxy = proxy;
            m_inner = inner;
            m_cancellationToken = cancellationToken;
        }

        /// <summary>
        /// ToList runs inside the work item, so a lazy sequence from the wrapped scanner is
        /// enumerated there and not on the caller's thread after Run returns.
        /// </summary>
        public IEnumerable<Door> GetDoors() => Run(() => m_inner.GetDoors().ToList());
        public IEnumerable<Elevator> GetElevators() => Run(() => m_inner.GetElevators().ToList());
        public IEnumerable<Guid> GetAccessPoints() => Run(() => m_inner.GetAccessPoints().ToList());
        public IEnumerable<Guid> GetEntitiesFromCustomFieldValues() => Run(() => m_inner.GetEntitiesFromCustomFieldValues().ToList());

        private T Run<T>(Func<T> scan)
        {
            // Checked once, before queuing; a scan that is already queued runs to its end.
            m_cancellationToken.ThrowIfCancellationRequested();
            T result = default(T);
            // Run returns result right after this call, so the call must return only after the
            // item has run, or default(T) would come back.
            m_proxy.EntityManager.QueueAndWaitUpdateWorkItem(() => result = scan());
            return result;
        }
    }
}
