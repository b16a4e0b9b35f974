// Stand-in for the host platform's Lantedor.Synergis.Reporting.DrillDownAttribute (an entity type a report can be opened on from that entity).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Reporting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class DrillDownAttribute : Attribute
    {
        public DrillDownAttribute(EntityType entityType)
        {
            EntityType = entityType;
        }

        public EntityType EntityType { get; }

        /// <param name="entityType">The entity type.</param>
        /// <param name="subType">The entity's subtype (custom entity, LPR unit kind…).</param>
        public DrillDownAttribute(EntityType entityType, byte subType)
            : this(entityType)
        {
            SubType = subType;
        }

        public DrillDownAttribute(EntityType entityType, DefaultFilterType filterType)
            : this(entityType)
        {
            FilterType = filterType;
        }

        public byte SubType { get; }

        public DefaultFilterType FilterType { get; }
    }
}
