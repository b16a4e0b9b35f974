// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an audited yes/no property, with the
// resources that name its true and false states.
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class BooleanAuditAttribute : AuditAttribute
    {
        public BooleanAuditAttribute(string propertyId, int resourceId, int trueResourceId, int falseResourceId)
            : base(propertyId, resourceId)
        {
            TrueResourceId = trueResourceId;
            FalseResourceId = falseResourceId;
        }

        public int TrueResourceId { get; }

        public int FalseResourceId { get; }
    }
}
