using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Interfaces;
using Lantedor.Synergis.Windows.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Map View Entity Browser
    /// </summary>
    public class EntityBrowserMapView : EntityBrowserLogicalView
    {
        #region Properties
        /// <summary>
        /// Default Entity Types
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            // Only areas and map groups are queried by default, and the same instance is returned
            // on every call.
            get
            {
                return m_entityTypes;
            }
        }

        /// <summary>
        /// Whether entities without a map attch will be shown in the view.
        /// </summary>
        public bool ShowEnitiesWithoutMaps { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Each type maps to an empty byte array, so no subtype restriction is applied to either
        /// type.
        /// </summary>
        private readonly IEntityTypeCollectionData m_entityTypes = new EntityTypeCollectionData { { EntityType.Area, new byte[0] }, { EntityType.MapGroup, new byte[0] } };
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBrowserMapView"/> class.
        /// </summary>
        public EntityBrowserMapView() : base()
        {
            // Hidden by default, so areas with no map attached cannot be selected and are pruned
            // from expansion unless they have children.
            ShowEnitiesWithoutMaps = false;
        }
        #endregion Construction

        #region Methods

        /// <summary>
        /// Create a browser item for the given BOEntity
        /// </summary>
        /// <param name="entity">The DBEntity to wrap</param>
        /// <returns>The BrowserItem for the given DBEntity</returns>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Areas are tested first, so an entity that is both a map holder and a map is wrapped
            // as an expandable area.
            if (entity is IBOSupportMaps)
            {
                return new MapAreaBrowserItem(Workspace, Presenter, entity as IBOSupportMaps, ShowEnitiesWithoutMaps);
            }

            if (entity is IBOMap)
            {
                return new MapAreaBrowserItem(Workspace, Presenter, entity as IBOMap, ShowEnitiesWithoutMaps);
            }

            return base.CreateBrowserItem(entity);
        }

        /// <summary>
        /// Specifies if an item can be selected or not
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True if yes, False if no</returns>
        public override bool IsSelectable(BrowserItem item)
        {
            // Only area items are gated on having a map; map items and any other item fall back to
            // the base rule.
            if ((item is MapAreaBrowserItem mapBrowserItem) &&
                (mapBrowserItem.Entity is IBOSupportMaps supportMaps))
            {
                // An area whose Map is Guid.Empty stays visible as a folder but cannot be picked
                // unless the flag is set.
                return ShowEnitiesWithoutMaps || supportMaps.Map != Guid.Empty;
            }

            return base.IsSelectable(item);
        }

        #endregion Methods

        #region Nested types

        public sealed class MapAreaBrowserItem : BrowserItem
        {
            #region Properties
            public Guid Map { get; set; }

            public bool ShowEntitiesWithoutMaps { get; set; }

            protected override string UniqueIdentifier
            {
                get
                {
                    // In the flat view the identifier is left unchanged, so areas and maps share
                    // one ordering.
                    if (Presenter.ViewType == typeof(EntityBrowserFlatView))
                    {
                        return base.UniqueIdentifier;
                    }

                    string uniqueID = base.UniqueIdentifier;

                    if (Entity is IBOSupportMaps)
                    {
                        // The " 1 " prefix makes areas carry a different identifier than maps in
                        // the tree view.
                        return " 1 " + uniqueID;   // This is a single area
                    }

                    return uniqueID; // This is a map
                }
            }
            #endregion

            #region Construction
            /// <summary>
            /// Create a standard browser item.
            /// </summary>
            /// <param name="workspace">The workspace to acces a core.</param>
            /// <param name="presenter">The presenter to display this item.</param>
            /// <param name="boMap">boMap</param>
            /// <param name="showEntitiesWithoutMaps">showEntitiesWithoutMaps</param>
            public MapAreaBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOMap boMap, bool showEntitiesWithoutMaps) : base(workspace, presenter, boMap)
            {
                Map = boMap.EntityGuid;
                // A map is a leaf, so it never offers expansion.
                CanExpand = false;
                ShowEntitiesWithoutMaps = showEntitiesWithoutMaps;
            }

            /// <summary>
            /// Create a standard browser item.
            /// </summary>
            /// <param name="workspace">The workspace to acces a core.</param>
            /// <param name="presenter">The presenter to display this item.</param>
            /// <param name="boSupportMaps">boSupportMaps</param>
            /// <param name="showEntitiesWithoutMaps">showEntitiesWithoutMaps</param>
            public MapAreaBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOSupportMaps boSupportMaps, bool showEntitiesWithoutMaps) : base(workspace, presenter, boSupportMaps)
            {
                // The placeholder child makes the expander show before the real children are
                // fetched.
                Children.Add(Empty);
                CanExpand = true;

                // When the area is null, Map keeps its default of Guid.Empty.
                if (boSupportMaps != null)
                {
                    Map = boSupportMaps.Map;
                }
                ShowEntitiesWithoutMaps = showEntitiesWithoutMaps;
            }
            #endregion

            #region Overrides

            protected override void OnInvalidated(ValidFlags flags)
            {
                base.OnInvalidated(flags);

                // Only areas redraw their icon, and only when the overridden state changed.
                if (Entity is IBOSupportMaps &&
                    flags.HasFlag(ValidFlags.StateOverriden) == true)
                {
                    UpdateIcon();
                }
            }

            /// <summary>
            /// Asynchronous task by which the current instance will be expanded.
            /// The result of the task is the list of GUIDs of the items that will be expanded within the current instance.
            /// This methods offers the possibility of caching more information than just the GUIDs of the candidate children,
            /// therefore optimizing and speeding up the "real" expansion phase in the dispatch layer, that runs after the current method.
            /// It will not replace or otherwise change the IEntityBrowserItem.TransientChildren property.
            ///
            /// The previously expanded nodes that are not covered by the result of this call will be collapsed (removed) automatically from view.
            /// </summary>
            /// <param name="ct">ct</param>
            /// <returns>The GUIDs of the children after expansion.</returns>
            protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
            {
                // Each await below is followed by a cancellation check, so no stale result is
                // returned after a cancel.
                ct.ThrowIfCancellationRequested();
                var result = new HashSet<Guid>();

                var children = await base.InternalExpandAsync(ct);
                ct.ThrowIfCancellationRequested();

                // Compute children that must be expanded on the dispatch thread.
                // This method hit the SDK cache and therefore the operation will run much faster on the dispatch thread
                await PrefetchEntitiesAsync(children, ct);
                ct.ThrowIfCancellationRequested();

                foreach (Guid child in children)
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(child);
                    if (entity != null)
                    {
                        if (entity is IBOSupportMaps support)
                        {
                            // An area with no map is still kept when it has hierarchical children,
                            // so the path to deeper maps is not cut off.
                            if (ShowEntitiesWithoutMaps || support.Map != Guid.Empty || support.HierarchicalChildren.Count > 0)
                            {
                                result.Add(child);
                                // Skips the map test below, so a kept area is never added twice.
                                continue;
                            }
                        }

                        // Maps are always kept; any child that is neither an area nor a map is
                        // dropped.
                        if (entity is IBOMap)
                        {
                            result.Add(child);
                            continue;
                        }
                    }
                }

                return result;
            }
            #endregion
        }
        #endregion
    }
}
