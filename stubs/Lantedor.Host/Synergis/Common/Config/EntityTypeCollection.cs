// Stand-in for the host platform's editable set of entity types (with their subtypes), as views and selectors keep it.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollection : EntityTypeCollectionData, IList<EntityType>
    {
        public EntityTypeCollection()
        {
        }

        public EntityTypeCollection(IEnumerable<EntityType> types)
            : base(types)
        {
        }

        public EntityTypeCollection(IEntityTypeCollection other)
            : base(other)
        {
        }

        /// <summary>The entity type at that position; setting one replaces the type kept there.</summary>
        EntityType IList<EntityType>.this[int index]
        {
            get => this[index];
            set
            {
                RemoveAt(index);
                Insert(index, value);
            }
        }
    }
}
