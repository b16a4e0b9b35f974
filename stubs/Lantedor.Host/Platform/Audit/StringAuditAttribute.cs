// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an audited property recorded as text,
// with further resources (such as a unit) shown beside the value.
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class StringAuditAttribute : AuditAttribute
    {
        public StringAuditAttribute(string propertyId, int resourceId, params int[] additionalResourceIds)
            : base(propertyId, resourceId)
        {
            AdditionalResourceIds = additionalResourceIds ?? new int[0];
        }

        public int[] AdditionalResourceIds { get; }
    }
}
