// Stand-in for the host platform's audit library (Lantedor.Platform.Audit.Attributes): an audited list of texts.
using System;

namespace Lantedor.Platform.Audit.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class StringListAuditAttribute : AuditAttribute
    {
        public StringListAuditAttribute(string propertyId, int resourceId)
            : base(propertyId, resourceId)
        {
        }
    }
}
