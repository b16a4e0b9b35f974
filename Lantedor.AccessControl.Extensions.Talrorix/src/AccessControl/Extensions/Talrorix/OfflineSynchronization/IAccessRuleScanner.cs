using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the access rules that apply to the unit's access points.
    /// </summary>
    public interface IAccessRuleScanner
    {
        IEnumerable<AccessRule> GetAccessRules();
    }
}
