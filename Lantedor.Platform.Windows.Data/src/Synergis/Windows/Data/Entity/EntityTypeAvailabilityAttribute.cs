using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Entity
{
    /// <summary>
    /// Defines an availability of our entity
    /// </summary>
    public sealed class EntityTypeAvailabilityAttribute : Attribute
    {
        /// <summary>
        /// Gets entityType
        /// </summary>
        public EntityType EntityType { get; private set; }

        /// <summary>
        /// EntityTypeAvailabilityAttribute
        /// </summary>
        public EntityTypeAvailabilityAttribute(EntityType entityType)
        {
            // Fixed at construction. Without an AttributeUsage, at most one instance is allowed
            // per target.
            EntityType = entityType;
        }
    }
}
