// Stand-in for the host platform's audit trail manager: records a change of an entity's property.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IAuditTrailsManager
    {
        void AddAuditTrail(Guid entity, Guid auditAttribute, string oldValue, string newValue);
    }
}
