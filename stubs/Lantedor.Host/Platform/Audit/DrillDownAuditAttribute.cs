// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): marks a property whose own audited
// properties are audited in turn (the audit walks into it).
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DrillDownAuditAttribute : AuditAttribute
    {
        public DrillDownAuditAttribute(string propertyId)
            : base(propertyId, 0)
        {
        }
    }
}
