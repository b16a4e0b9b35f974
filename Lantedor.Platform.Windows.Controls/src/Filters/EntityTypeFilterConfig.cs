using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Class to define the configuration of the EntityTypeFilter: a report passes the type of a subclass, which the
    /// filter creates to learn the entity types it offers.
    /// </summary>
    public abstract class EntityTypeFilterConfig
    {
        /// <summary>
        /// Gets the entity types the filter offers; null offers the default list.
        /// </summary>
        public virtual IEntityTypeCollectionData EntityTypes => null;
    }
}
