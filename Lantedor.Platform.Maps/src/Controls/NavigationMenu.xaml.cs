/*
 * Builds a map navigation panel with three routes to a map: a home button for the default map, a
 * list of the current user's favorite maps, and an entity browser limited to selecting areas and
 * partitions. Each route goes through SelectMap, which raises MapSelected only when the entity
 * passes IsEntitySelectable. Initialize must run first because it stores the datastore proxy that
 * every lookup, refresh and save uses. After that, invalidations of the current user or of any
 * area or partition rebuild the home button and favorites. SelectEntity sets a flag so that a
 * selection made in code is not reported back as MapSelected.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Routables.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for NavigationMenu.xaml
    /// </summary>
    public partial class NavigationMenu : UserControl, Workspace.IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Fired when a map is selected.
        /// </summary>
        public event EventHandler<MapEventArgs> MapSelected;

        /// <summary>
        /// Set by Initialize and checked by IsEntitySelectable, which treats a null value as
        /// "nothing is selectable".
        /// </summary>
        private IWorkspace m_workspace;

        /// <summary>
        /// Taken from the workspace in Initialize; every entity lookup, user save and event
        /// subscription goes through it.
        /// </summary>
        private IDatastoreProxy m_proxy;

        /// <summary>
        /// While true, the next SelectMap call clears it and returns without raising MapSelected,
        /// so a browser selection made from SelectEntity is swallowed once.
        /// </summary>
        private bool m_isRefreshing;

        /// <summary>
        /// Cached by RefreshDefaultMap so that RefreshFavorites can leave the default map out of
        /// the favorites list.
        /// </summary>
        private IBOEntity m_defaultMap;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NavigationMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <param name="workspace"></param>
        public void Initialize(Workspace.IWorkspace workspace)
        {
            // The parameter's type is cast to the IWorkspace type used by this class; an
            // incompatible object throws InvalidCastException here.
            m_workspace = (IWorkspace)workspace;
            m_proxy = m_workspace.Proxy;

            m_browser.Initialize(m_workspace);
            m_browser.ViewType = typeof(Lantedor.Platform.Windows.Controls.EntityBrowserAreaView);
            // The browser's entity types are cleared, and only areas and partitions are registered
            // as selectable.
            m_browser.EntityTypes.Clear();
            m_browser.SelectableEntityTypes.Add(EntityType.Area);
            m_browser.SelectableEntityTypes.Add(EntityType.Partition);
            m_browser.Refresh();

            // hide by default
            m_home.Visibility = Visibility.Collapsed;

            // Runs after the home button is collapsed, so it becomes visible only if a default map
            // resolves.
            Refresh();

            // Subscribe to DS changes
            m_proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
        }

        /// <summary>
        /// Select a specific entity.
        /// </summary>
        /// <param name="guidEntity"></param>
        /// <param name="parentGuid"></param>
        /// <returns></returns>
        public bool SelectEntity(Guid guidEntity, Guid parentGuid = new Guid())
        {
            m_isRefreshing = true;
            // Any SelectionChanged raised during this call meets the flag in SelectMap; the reset
            // afterwards covers the case where none was raised.
            bool result = m_browser.SelectEntity(guidEntity, parentGuid);
            m_isRefreshing = false;
            return result;
        }

        /// <summary>
        /// Refresh all.
        /// </summary>
        public void Refresh()
        {
            // The default map must be resolved first, because RefreshFavorites compares each
            // favorite against m_defaultMap.
            RefreshDefaultMap();
            RefreshFavorites();
        }

        #region RefreshHome
        private void RefreshDefaultMap()
        {
            m_defaultMap = GetDefaultMap();
            // Only a found map touches Visibility, so a null result leaves the button in whatever
            // state it already had.
            if (m_defaultMap != null)
            {
                m_home.Title = m_defaultMap.Name;
                m_home.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region RefreshFavorites

        private void RefreshFavorites()
        {
            var userEntity = m_proxy.EntityManager.CurrentUser;
            if (userEntity != null)
            {
                var currentUser = XmlUser.Deserialize(userEntity.XmlData);
                if (currentUser != null && currentUser.FavoritesMaps != null)
                {
                    // The list is cleared only when the user and its favorites deserialize;
                    // otherwise the old items stay.
                    m_favorites.Items.Clear();

                    var hasChanges = false;
                    // The loop runs over a copy, so removing stale guids from FavoritesMaps inside
                    // it does not disturb the enumeration.
                    foreach (var mapGuid in currentUser.FavoritesMaps.ToList())
                    {
                        // Don't add to the favorite list the map that has been assigned as default
                        if (m_defaultMap != null && mapGuid == m_defaultMap.EntityGuid)
                        {
                            // The default map is skipped for display only and stays stored in the
                            // user's favorites.
                            continue;
                        }

                        var map = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapGuid);
                        // A favorite is kept only if it resolves and has a non-empty Map. For
                        // example, with favorites [A, B, C], A as the default, B valid and C
                        // missing, the list shows B, and C is dropped from the saved favorites.
                        if (map != null && (map.Map != Guid.Empty))
                        {
                            m_favorites.Items.Add(map);
                        }
                        else
                        {
                            hasChanges = true;
                            currentUser.FavoritesMaps.Remove(mapGuid);
                        }
                    }

                    if (hasChanges)
                    {
                        // The cleaned favorites are written back to the user entity and pushed
                        // with UpdateDS only when something was removed.
                        userEntity.XmlData = currentUser.Serialize();
                        m_proxy.EntityManager.UpdateDS();
                    }
                }
            }
        }

        #endregion

        private void SelectMap(Guid mapId, Guid parentId = new Guid())
        {
            if (m_isRefreshing)
            {
                m_isRefreshing = false;
                return;
            }

            // Stops on unknown entities and on entities with nothing to display, so subscribers
            // only receive entities that pass IsEntitySelectable.
            if (!IsEntitySelectable(mapId))
            {
                return;
            }

            MapSelected?.Invoke(this, new MapEventArgs(mapId, parentId));
        }

        private IBOEntity GetDefaultMap()
        {
            // The user's own default map takes precedence; if its id is empty or does not resolve,
            // the system-wide MapManagement setting is tried next.
            IBOUser entity = m_proxy.EntityManager.CurrentUser;
            if (entity != null && entity.DefaultMapId != Guid.Empty)
            {
                var nm = m_proxy.EntityManager.GetEntity<IBOEntity>(entity.DefaultMapId);
                if (nm != null)
                {
                    return nm;
                }
            }

            if (m_proxy.EntityManager.SystemConfiguration == null)
                return null;

            var mapMgtConfig =
                    XmlMapManagement.Deserialize(m_proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(SystemConfigurationType.MapManagement,
                        Lantedor.Synergis.Common.Guids.SystemConfiguration));

            if (mapMgtConfig != null && (mapMgtConfig.DefaultMapId != Guid.Empty))
            {
                var nm = m_proxy.EntityManager.GetEntity<IBOEntity>(mapMgtConfig.DefaultMapId);
                if (nm != null)
                {
                    return nm;
                }
            }

            // Reached when neither the user setting nor the system setting names a resolvable
            // entity.
            return null;
        }

        private bool IsEntitySelectable(Guid entityGuid)
        {
            if (m_workspace == null)
            {
                return false;
            }

            var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
            if (entity == null)
            {
                return false;
            }

            if (entity.Type == EntityType.Map)
            {
                // A Map entity counts as selectable only if it also resolves as IBOMap.
                return m_proxy.EntityManager.GetEntity<IBOMap>(entityGuid) != null;
            }

            if (entity.Type == EntityType.Area || entity.Type == EntityType.Partition)
            {
                var e = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(entityGuid);
                // An area or partition qualifies if it has its own map or at least one
                // hierarchical child to navigate into.
                return e != null && (e.Map != Guid.Empty || e.HierarchicalChildren.Count > 0);
            }

            return false;
        }

        #region Event Handlers

        private void OnProxyEntityInvalidated(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            var shouldRefresh = false;

            // One relevant update is enough to trigger a refresh, so the loop breaks at the first
            // match; updates to other users are ignored.
            foreach (EventUpdateData ev in e.Updates)
            {
                if (ev.EntityType == EntityType.User)
                {
                    var user = m_proxy.EntityManager.CurrentUser;
                    if (user != null && ev.EntityGuid == user.EntityGuid)
                    {
                        shouldRefresh = true;
                        break;
                    }
                }
                else if (ev.EntityType == EntityType.Area || ev.EntityType == EntityType.Partition)
                {
                    shouldRefresh = true;
                    break;
                }
            }

            if (shouldRefresh)
            {
                Refresh();
            }
        }

        private void OnButtonHomeClick(object sender, RoutedEventArgs e)
        {
            // The default map is resolved again on each click rather than read from m_defaultMap,
            // so the latest settings are used.
            var defaultMap = GetDefaultMap();
            if (defaultMap != null)
            {
                SelectMap(defaultMap.EntityGuid);
            }
        }

        private void OnButtonFavoriteClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as FrameworkElement;
            // Each favorite button's DataContext is the map entity it was bound to in the
            // favorites list.
            if (btn != null && btn.DataContext is IBOEntity)
            {
                var entity = (IBOEntity)btn.DataContext;
                SelectMap(entity.EntityGuid);
            }
        }

        private void OnButtonRemoveFavoriteClick(object sender, RoutedEventArgs e)
        {
            var entityCurrentUser = m_proxy.EntityManager.CurrentUser;
            if (entityCurrentUser != null)
            {
                var user = XmlUser.Deserialize(entityCurrentUser.XmlData);
                if (user != null)
                {
                    var btn = sender as FrameworkElement;
                    if (btn != null && btn.DataContext is IBOEntity)
                    {
                        var entity = (IBOEntity)btn.DataContext;

                        // Every matching entry is removed, including duplicates; ToList copies the
                        // list first so removing items does not break the query.
                        foreach (var mapGuid in user.FavoritesMaps.ToList().Where(x => x == entity.EntityGuid))
                        {
                            user.FavoritesMaps.Remove(mapGuid);
                        }

                        // The user is saved even if no entry matched, and this handler does not
                        // rebuild the displayed list itself.
                        entityCurrentUser.XmlData = user.Serialize();
                        m_proxy.EntityManager.UpdateDS();
                    }
                }
            }
        }

        private void OnBrowserSelectionChanged(object sender, EventArgs e)
        {
            var entity = m_browser.SelectedEntity;
            // The parent is taken from the first selected item; when there is no item or no
            // parent, Guid.Empty is passed instead.
            var parent = m_browser.SelectedEntityItems?.FirstOrDefault()?.Parent?.Guid;
            SelectMap(entity, parent != null ? parent.Value : Guid.Empty);
        }

        private void OnEntityBrowserMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button events handled stops them from reaching handlers further
            // along the route.
            e.Handled = true;
        }

        private void OnEntityBrowserMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The proxy subscription from Initialize is removed first, so no refresh can run
            // against a disposed browser.
            m_proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;

            if (m_browser != null)
            {
                m_browser.SelectionChanged -= OnBrowserSelectionChanged;
                m_browser.Dispose();
                // Clearing the field makes a second Dispose skip the browser cleanup.
                m_browser = null;
            }
        }
        #endregion
    }
}
