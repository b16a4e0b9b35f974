// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.SubTaskEntitiesAttribute (the entity types a sub-task shows).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SubTaskEntitiesAttribute : Attribute
    {
        public SubTaskEntitiesAttribute(params EntityType[] entityTypes)
        {
            EntityTypes = (entityTypes ?? new EntityType[0]).ToList();
        }

        public IList<EntityType> EntityTypes { get; }

        /// <summary>The entity types of all the attributes, without repeats.</summary>
        public static IEnumerable<EntityType> MergeSubTaskEntitiesAttribute(IEnumerable<SubTaskEntitiesAttribute> attributes)
        {
            return attributes.Where(a => a != null).SelectMany(a => a.EntityTypes).Distinct().ToList();
        }
    }
}
