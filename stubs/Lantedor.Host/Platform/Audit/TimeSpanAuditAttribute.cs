// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an audited duration property.
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class TimeSpanAuditAttribute : AuditAttribute
    {
        public TimeSpanAuditAttribute(string propertyId, int resourceId)
            : base(propertyId, resourceId)
        {
        }
    }
}
