using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Scans once: the first call of each question asks the scanner it wraps and keeps the answer for the
    /// rest of the synchronisation.
    /// </summary>
    public sealed class AccessRuleScannerCache : IAccessRuleScanner
    {
        private readonly IAccessRuleScanner m_inner;
        private List<AccessRule> m_GetAccessRules;

        public AccessRuleScannerCache(IAccessRuleScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<AccessRule> GetAccessRules() => m_GetAccessRules ?? (m_GetAccessRules = m_inner.GetAccessRules().ToList());
    }
}
