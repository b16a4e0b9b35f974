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
    public sealed class AccessRuleScannerProxyDelegated : IAccessRuleScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IAccessRuleScanner m_inner;
        private readonly CancellationToken m_cancellationToken;

        public AccessRuleScannerProxyDelegated(IDatastoreProxy proxy, IAccessRuleScanner inner, CancellationToken cancellationToken)
        {
            m_proxy = proxy;
            m_inner = inner;
            m_cancellationToken = cancellationToken;
        }

        public IEnumerable<AccessRule> GetAccessRules() => Run(() => m_inner.GetAccessRules().ToList());

        private T Run<T>(Func<T> scan)
        {
            m_cancellationToken.ThrowIfCancellationRequested();
            T result = default(T);
            m_proxy.EntityManager.QueueAndWaitUpdateWorkItem(() => result = scan());
            return result;
        }
    }
}
