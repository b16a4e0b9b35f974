// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): one property change handed to a
// formatter: the entity, the property and the values before and after.
using System;

namespace Lantedor.Platform.Audit
{
    public class AuditDataStorage
    {
        public AuditDataStorage(Guid entityId, Guid propertyId, object oldValue, object newValue)
        {
            EntityId = entityId;
            PropertyId = propertyId;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Guid EntityId { get; }

        public Guid PropertyId { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
