/*
 * Represents a network entity as an expandable node in the entity browser. The constructor seeds a
 * placeholder child, and expansion later returns the network's hierarchical child guids. Outside
 * the flat view the sort key gets a prefix that places networks ahead of items whose key starts
 * with a name.
 */
namespace Lantedor.Platform.Windows.Controls;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

/// <summary>
/// NetworkBrowserItem
/// </summary>
[EntityBrowserItem(EntityType.Network)]
public class NetworkBrowserItem : BrowserItem
{
    public override ValidFlags MonitoredValidFlags
    {
        get
        {
            // Keeps every base flag and adds HierarchicalParents, so changes to the network's
            // parents also reach this item.
            return base.MonitoredValidFlags | ValidFlags.HierarchicalParents;
        }
    }
    protected override string UniqueIdentifier
    {
        get
        {
            // Network are placed at the top. This is a little trick to place them there.
            if (Presenter.ViewType == typeof(EntityBrowserFlatView))
            {
                return base.UniqueIdentifier;
            }

            // A leading space sorts before digits and letters in an ordinal comparison, so the
            // prefixed key lands ahead of keys that start with a name.
            var uid = base.UniqueIdentifier;
            return " 1 " + uid;
        }
    }
    public NetworkBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity)
        : base(workspace, presenter, entity as IBONetwork)
    {
        // Empty is the only child until InternalExpandAsync supplies the real child guids.
        Children.Add(Empty);
    }

    protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // m_boEntity is null or another type when the constructor received a non-network entity,
        // and the result is then an empty set.
        if (m_boEntity is IBONetwork network)
        {
            return Task.FromResult(new HashSet<Guid>(network.HierarchicalChildren));
        }

        return Task.FromResult(new HashSet<Guid>());
    }
}
