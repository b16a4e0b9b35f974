/*
 * Shows an interface module in the browser tree, expands it into its network children, and
 * refreshes its icon on connectivity changes. Connectivity is added to the monitored flags, and
 * OnInvalidated reacts to that flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

#pragma warning disable 649

namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.InterfaceModule)]
    public class InterfaceModuleBrowserItem : BrowserItem
    {
        public override ValidFlags MonitoredValidFlags => base.MonitoredValidFlags | ValidFlags.Connectivity;

        public InterfaceModuleBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity) :
            base(workspace, presenter, entity as IBOInterfaceModule)
        {
            Children.Add(Empty);
        }
        
        /// <summary>
        /// Runs synchronously and returns a completed task. A module with null network children, or
        /// an entity that is not a module, expands to an empty set.
        /// </summary>
        protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            if (m_boEntity is IBOInterfaceModule bo && bo.NetworkChildren != null)
            {
                return Task.FromResult(new HashSet<Guid>(bo.NetworkChildren));
            }

            return Task.FromResult(new HashSet<Guid>());
        }

        protected override void OnInvalidated(ValidFlags flags)
        {
            base.OnInvalidated(flags);

            // The icon is refreshed only for module entities, and only when the invalidation
            // includes the Connectivity flag.
            if (m_boEntity is IBOInterfaceModule bo && flags.HasFlag(ValidFlags.Connectivity))
            {
                UpdateIcon();
            }
        }
    }
}
