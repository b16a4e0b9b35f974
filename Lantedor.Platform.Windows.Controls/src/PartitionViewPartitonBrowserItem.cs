/*
 * Base for browser items that stand for a partition, with IsPartition fixed to true.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls;

public abstract class PartitionViewPartitonBrowserItem : PageBrowserItem
{
    /// <summary>
    /// An entity that is not a partition, or has no child list, gives a new empty list, so callers
    /// need no null check.
    /// </summary>
    protected virtual List<Guid> ChildPartitions => (m_boEntity as IBOPartition)?.ChildPartitions ?? new List<Guid>();

    public override bool IsPartition => true;

    protected PartitionViewPartitonBrowserItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
        : base(workspace, presenter, partition)
    {
    }
}
