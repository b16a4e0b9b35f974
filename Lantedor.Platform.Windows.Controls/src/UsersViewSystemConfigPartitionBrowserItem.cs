namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a partition browser item used in the users view for the "All partitions" partition.
    /// </summary>
    public class UsersViewSystemConfigPartitionBrowserItem : UsersViewPartitionItem
    {
        #region Properties

        /// <inheritdoc />
        public override EntityType Type => EntityType.Partition;

        /// <inheritdoc />
        public override Guid Guid => Guids.RootPartition;

        /// <inheritdoc />
        protected override List<Guid> ChildPartitions
        {
            // Because Guid is the root partition, the base query pages the root partition's users,
            // and these root partitions are listed first on page 1.
            get
            {
                // Stays empty when the entity is not a system configuration, so page 1 then lists
                // no child partitions.
                var list = new List<Guid>();
                if (m_boEntity is IBOSystemConfiguration systemConfig)
                {
                    list = systemConfig.RootPartitions;
                }
                return list;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersViewSystemConfigPartitionBrowserItem" /> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The browser presenter.</param>
        /// <param name="systemConfig">The system config.</param>
        public UsersViewSystemConfigPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig) :
            base(workspace, presenter, systemConfig)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void UpdateIcon()
        {
            // Always the partition image, even though the backing entity is the system
            // configuration.
            Icon = ImageProvider.GetImageSource((EntityType.Partition.GetSmallImage()));
        }

        #endregion
    }
}
