// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): marks an audited property with its id and
// the resource that describes it.
using System;
using System.Globalization;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class AuditAttribute : Attribute, IAuditAttribute
    {
        protected AuditAttribute(string propertyId, int resourceId)
        {
            PropertyId = Guid.Parse(propertyId);
            ResourceId = resourceId;
        }

        public Guid PropertyId { get; }

        public int ResourceId { get; }

        /// <summary>The localized description of the audited property.</summary>
        public string GetPropertyDescription(CultureInfo culture = null) => TLanguage.GetString(ResourceId, culture);

        /// <summary>The resource describing the property (the older name of <see cref="ResourceId"/>).</summary>
        [Obsolete("Use ResourceId.")]
        public int PropertyResourceId => ResourceId;
    }
}
