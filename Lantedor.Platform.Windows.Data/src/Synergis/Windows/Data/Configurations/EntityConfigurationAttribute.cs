/*
 * Attribute holding a list of entity types and a flag for showing the name, both set only by its
 * constructors or subclasses.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Windows.Data.Configurations
{
    using Lantedor.Synergis.Common.Enumerations;

    public class EntityConfigurationAttribute : Attribute
    {
        public IList<EntityType> EntityTypes { get; protected set; }
        public bool ShowName { get; protected set; }


        /// <summary>
        /// Delegates to the two-argument constructor with showName set to true.
        /// </summary>
        public EntityConfigurationAttribute(params EntityType[] entityTypes) : this(true, entityTypes)
        {
        }

        public EntityConfigurationAttribute(bool showName, params EntityType[] entityTypes)
        {
            EntityTypes = entityTypes;
            ShowName = showName;
        }

    }
}
