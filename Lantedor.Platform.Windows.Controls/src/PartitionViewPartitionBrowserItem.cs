using System;
using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This is the base class for link and standard partitions.
    /// </summary>
    public abstract class PartitionViewPartitionBrowserItem : PageBrowserItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionViewPartitionBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The presenter associated with this browser item.</param>
        /// <param name="partition">The partition entity.</param>
        protected PartitionViewPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
            : base(workspace, presenter, partition)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets the list of child partitions
        /// </summary>
        protected virtual List<Guid> ChildPartitions =>
            m_boEntity is IBOPartition partition ? partition.ChildPartitions : new List<Guid>();

        #endregion

        /// <summary>
        /// Gets a value indicating whether this item is a partition.
        /// </summary>
        /// <value><c>true</c> if this item is a partition; otherwise, <c>false</c>.</value>
        public override bool IsPartition => true;
    }
}
