// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): the displayed form of an audit entry.
using System;

namespace Lantedor.Platform.Audit
{
    public class AuditDataDisplay
    {
        public AuditDataDisplay(Guid entityId, Guid propertyId)
        {
            EntityId = entityId;
            PropertyId = propertyId;
        }

        public AuditDataDisplay(AuditData data)
            : this(data.EntityId, data.PropertyId)
        {
        }

        public AuditDataDisplay(AuditData data, string message)
            : this(data)
        {
            Message = message;
        }

        public Guid EntityId { get; }

        public Guid PropertyId { get; }

        public string Message { get; set; }
    }
}
