/*
 * Shows an area entity as a node in the entity browser tree, takes its active state from an owning
 * role, and limits checkbox use for large federations. The constructor and OnInvalidated both
 * resolve a role guid through GetUnderlyingGuid and copy the inverse of that role's Disabled flag
 * into IsActive. Expanding the node lets EvaluateIsCheckable count federated child areas against a
 * configured threshold. InternalExpandAsync adds access point children to the base expansion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.EntityBrowser;
using Lantedor.Platform.Windows.Controls.DisplayHelper;


namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.Area)]
    public class AreaBrowserItem : BrowserItem
    {
        /// <summary>
        /// Starts at 100, but the static constructor replaces it with the Reporting
        /// MaxSystemsWarning setting before any instance can read it.
        /// </summary>
        private static readonly int s_maxSystemsWarning = 100;

        protected readonly IBOArea m_area;

        /// <summary>
        /// Outside the flat view the base identifier gets a " 1 " prefix; the flat view keeps it
        /// unchanged.
        /// </summary>
        protected override string UniqueIdentifier
        {
            get
            {
                if (Presenter.ViewType == typeof(EntityBrowserFlatView))
                {
                    return base.UniqueIdentifier;
                }

                var baseString = base.UniqueIdentifier;
                return " 1 " + baseString;
            }
        }

        static AreaBrowserItem()
        {
            s_maxSystemsWarning = (int)Lantedor.Synergis.Configuration.ApplicationSettings.Reporting.Settings.MaxSystemsWarning;
        }
        
        public AreaBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOArea boArea) :
            base(workspace, presenter, boArea)
        {
            m_area = boArea;
            // Empty is added as the only initial child, before any expansion.
            Children.Add(Empty);

            // Guid.Empty means a multi-level federation. In that case IsActive keeps its base
            // value, as it also does when no role is found for the guid.
            Guid entityOwnerId = GetUnderlyingGuid();
            if (entityOwnerId != Guid.Empty)
            {
                IBORole entityOwner = Proxy.EntityManager.GetEntity<IBORole>(entityOwnerId);
                if (entityOwner != null)
                {
                    IsActive = !entityOwner.Disabled;
                }
            }
        }

        protected override void OnInvalidated(ValidFlags flags)
        {
            base.OnInvalidated(flags);

            if (m_area != null && flags.HasFlag(ValidFlags.Config))
            {
                UpdateIcon();

                IBORole entityOwner = Proxy.EntityManager.GetEntity<IBORole>(GetUnderlyingGuid());

                if (entityOwner != null)
                {
                    IsActive = !entityOwner.Disabled;
                }
            }
        }

        protected override void OnIsExpandedChanged()
        {
            EvaluateIsCheckable();
        }

        /// <summary>
        /// Federated directories resolve to the master role of their owners, unless the federation
        /// is multi-level, in which case Guid.Empty is returned. Other areas return their own guid.
        /// </summary>
        private Guid GetUnderlyingGuid()
        {
            if (m_area?.IsFederatedDirectory == true)
            {
                return FederationHierarchyHelper.IsMultiLevelFederation(m_area, Proxy)
                    ? Guid.Empty
                    : m_area.Owners.MasterRole;
            }

            return m_area.EntityGuid;
        }

        /// <summary>
        /// Only non-administrators are affected, and only for an expanded root node with no Parent;
        /// in every other case IsCheckable is left as it was.
        /// </summary>
        private void EvaluateIsCheckable()
        {
            if (Proxy.IsAdministrator)
            {
                return;
            }

            if (!IsExpanded || Parent != null)
            {
                return;
            }

            // Example: with a threshold of 100, 100 federated child areas keep the node checkable
            // and 101 make it uncheckable. A null child list leaves it checkable.
            bool isCheckable = true;

            var hierarchicalChildren = m_area.HierarchicalChildren;
            if (hierarchicalChildren != null)
            {
                var count = 0;
                foreach (var childGuid in hierarchicalChildren)
                {
                    var boArea = Proxy.EntityManager.GetEntity<IBOArea>(childGuid);
                    if (boArea != null && boArea.IsFederatedDirectory)
                    {
                        count++; 
                    }
                }

                isCheckable = count <= s_maxSystemsWarning;
            }

            IsCheckable = isCheckable;
        }
        
        /// <summary>
        /// Child access points are kept unless they are webpage access points; webpage ones are
        /// kept only on the two time-attendance sides.
        /// </summary>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            var children = await base.InternalExpandAsync(ct);
            ct.ThrowIfCancellationRequested();

            if (m_boEntity is IBOAccessPointGroup accessPointGroup)
            {
                foreach (Guid child in accessPointGroup.Children)
                {
                    IBOAccessPoint bac = Proxy.EntityManager.GetEntity<IBOAccessPoint>(child);

                    if (bac.AccessPointType != AccessPointType.Webpage  ||
                        bac.AccessPointSide == AccessPointSide.WebpageTimeAttendanceReport ||
                        bac.AccessPointSide == AccessPointSide.WebpageTimeAttendance)
                    {
                        children.Add(child);
                    }
                }
            }

            return children;
        }
    }
}
