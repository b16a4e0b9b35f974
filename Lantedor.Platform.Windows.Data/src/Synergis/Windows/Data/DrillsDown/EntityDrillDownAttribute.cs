using System;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;

namespace Lantedor.Synergis.Windows.Data.DrillsDown
{
    /// <summary>
    /// A Drill Down attribute. Valid for all entity types, valid for one or multiple entity types.
    /// </summary>
    public sealed class EntityDrillDownAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        public IList<EntityType> EntityTypes { get; set; }

        /// <summary>
        /// EntityDrillDownAttribute
        /// </summary>
        public EntityDrillDownAttribute(params EntityType[] entityTypes)
        {
            // Keeps the params array itself. No arguments give an empty list, not null, and the
            // array-backed list cannot grow.
            EntityTypes = entityTypes;   
        }
    }
}
