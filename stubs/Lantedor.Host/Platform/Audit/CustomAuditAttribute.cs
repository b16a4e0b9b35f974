// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an audited property whose changes a
// formatter of the property's own assembly records and translates.
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CustomAuditAttribute : AuditAttribute
    {
        public CustomAuditAttribute(string propertyId, int resourceId, Type formatterType)
            : base(propertyId, resourceId)
        {
            FormatterType = formatterType;
        }

        /// <summary>An audited property of an entity of kind <paramref name="entityType"/>, described by its formatter.</summary>
        public CustomAuditAttribute(string propertyId, SdkType entityType, Type formatterType)
            : this(propertyId, 0, formatterType)
        {
            EntityType = entityType;
        }

        public SdkType? EntityType { get; }

        /// <summary>The <see cref="AuditFormatter"/> type that handles this property.</summary>
        public Type FormatterType { get; }

        /// <summary>A new instance of the formatter (formatters may be internal to their assembly).</summary>
        public AuditFormatter CreateFormatter() => (AuditFormatter)Activator.CreateInstance(FormatterType, true);
    }
}
