using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the visitor delegations (escorts) the unit enforces.
    /// </summary>
    public interface IVisitorDelegationScanner
    {
        IEnumerable<VisitorDelegation> GetVisitorDelegations();
    }
}
