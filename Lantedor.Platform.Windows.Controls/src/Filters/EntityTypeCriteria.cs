using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria storing the entity types ticked in a report's entity type filter.
    /// </summary>
    [XmlRoot]
    public class EntityTypeCriteria : Criteria
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeCriteria"/> class with no type selected.
        /// </summary>
        public EntityTypeCriteria()
        {
            SelectedEntityTypes = new EntityTypeCollectionData();
            ListEntityTypes = new List<EntityType>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeCriteria"/> class as a copy of another one: later
        /// changes to either do not show in the other.
        /// </summary>
        public EntityTypeCriteria(EntityTypeCriteria other)
        {
            SelectedEntityTypes = other.SelectedEntityTypes == null ? new EntityTypeCollectionData() : new EntityTypeCollectionData(other.SelectedEntityTypes);
            ListEntityTypes = other.ListEntityTypes == null ? new List<EntityType>() : new List<EntityType>(other.ListEntityTypes);
        }

        /// <summary>
        /// Gets or sets the selected entity types, with their sub types.
        /// </summary>
        [XmlIgnore]
        public IEntityTypeCollectionData SelectedEntityTypes { get; set; }

        /// <summary>
        /// Gets or sets the entity types kept as a plain list (without sub types); the filter warns when there are any.
        /// </summary>
        [XmlElement]
        public List<EntityType> ListEntityTypes { get; set; }
    }
}
