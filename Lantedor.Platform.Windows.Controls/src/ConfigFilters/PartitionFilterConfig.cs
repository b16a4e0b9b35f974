/*
 * Filter configurations for partitions. The base class browses through EntityBrowserPartitionView
 * with checkboxes and extended selection; the derived class adds an exclusion for the system
 * partition.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.ConfigFilters
{
    public class PartitionFilterConfig : EntityFilterConfig
    {
        public override Type BrowserViewType => typeof(EntityBrowserPartitionView);

        public override IEntityTypeCollectionData EntityTypes
        {
            get
            {
                return new EntityTypeCollectionData
                {
                    { EntityType.Partition }
                };
            }
        }

        public override bool IsCheckable => true;

        public override IList<EntityType> SelectableEntityTypes => new List<EntityType> { EntityType.Partition };

        /// <summary>
        /// Extended selection picks ranges and extra items with Shift and Ctrl clicks, while
        /// Multiple toggles each item on a plain click.
        /// </summary>
        public override SelectionMode SelectionMode => SelectionMode.Extended;

        public override bool AutoCheckParent => false;
    }

    /// <summary>
    /// Keeps every setting of PartitionFilterConfig and adds only the exclusion of the system
    /// partition's Guid.
    /// </summary>
    public class PartitionFilterConfigWithoutSystem : PartitionFilterConfig
    {

        #region Properties

        public override List<Guid> ExcludedEntities => new List<Guid> { Guids.SystemPartition };

        #endregion
    }
}
