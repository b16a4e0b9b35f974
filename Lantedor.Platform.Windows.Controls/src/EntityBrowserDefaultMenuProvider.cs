/*
 * Builds the context menu for an entity browser into a caller-supplied list, in a fixed order:
 * optional custom entries, an optional tile entry under touch optimization, a sorting submenu, a
 * show-offline toggle, then Reload, with separators between groups. Initialize must run first,
 * since every other method reads Workspace or Proxy. Custom entries come from the workspace's
 * contextual actions service. For an administrator in Security Center Compact with exactly one
 * entity selected, a checkable item is also added whose click moves that entity between the root
 * partition and the restricted partition. Most default items bind to properties of the target, so
 * their state follows the browser.
 */
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Windows.Controls.ContextualActions;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using UiConfiguration = Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase;
using IContent = Lantedor.Platform.Interfaces.Video.IContent;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Provides default menu for the entity browser.
    /// </summary>
    public class EntityBrowserDefaultMenuProvider : IEntityBrowserMenuProvider
    {
        #region Fields

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the proxy engine.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the provider context from a view.
        /// </summary>
        /// <param name="workspace">The current workspace</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // Both are stored once here; the menu methods read these stored references instead of
            // asking the workspace again.
            Workspace = workspace;
            Proxy = workspace.Proxy;
        }

        /// <summary>
        /// Adds the menu items to a list.
        /// </summary>
        /// <param name="items">The list to add the item to.</param>
        /// <param name="selectedEntities">The selected entities.</param>
        /// <param name="target">The parent target of the context menu.</param>
        /// <param name="supportSorting">Determines wether or not to add sorting menu.</param>
        /// <param name="addCustom">Determines wether or not to add custom provider menus.</param>
        public virtual void AddMenuItems(IList items, IList<Guid> selectedEntities, UIElement target, bool supportSorting, bool addCustom)
        {
            // The && short-circuits, so when addCustom is false AddCustomMenuItems is never
            // called. The result is true only when at least one visible custom entry was added.
            bool menusAdded = addCustom && AddCustomMenuItems(items, selectedEntities, target);

            // This separator divides custom entries from the default ones and is skipped when no
            // visible custom entry exists, so the menu never starts with a separator.
            if (menusAdded)
            {
                Separator separator = new Separator
                {
                    Style = (Style)Application.Current.Resources["PianoGlassMenuSeparator"]
                };
                items.Add(separator);
            }

            IContent content = null;
            Guid contentId = Guid.Empty;
            // Content is built only when a tile content builder service is registered and the
            // target is an EntityBrowser. In every other case content stays null and the tile
            // entry gets no parameter.
            ITileContentBuilderService tileContentService = Workspace.Services.Get<ITileContentBuilderService>();
            if (tileContentService != null)
            {
                EntityBrowser entityBrowser = target as EntityBrowser;
                if (entityBrowser != null)
                {
                    contentId = entityBrowser.SelectedEntity;
                    content = tileContentService.Build(entityBrowser.SelectedEntity);
                }
            }

            // The null-conditional combined with == true treats a missing current configuration as
            // touch optimization off, so no tile entry is added and no exception is thrown.
            if (UiConfiguration.GetCurrentConfiguration()?.Presentation.UseTouchOptimization == true)
            {
                WorkspaceCommandMenuItem menuItemOpenAsContent = new WorkspaceCommandMenuItem();
                menuItemOpenAsContent.Initialize(Workspace, Epsilon.Common.Interfaces.Commands.WorkspaceCommands.DisplayContent);
                menuItemOpenAsContent.Header = TLanguage.GetString(TID.ContextMenu_OpenInTileForm);
                bool addSeparator = false;
                // The parameter and the separator after the entry are set only when content was
                // built. With no content the entry is still added, but without a parameter and
                // with no separator after it.
                if (content != null)
                {
                    menuItemOpenAsContent.Parameter = content;
                    addSeparator = true;
                }
                items.Add(menuItemOpenAsContent);

                if (addSeparator)
                {
                    Separator separator = new Separator();
                    separator.Style = (Style)Application.Current.Resources["PianoGlassMenuSeparator"];
                    items.Add(separator);
                }
            }

            if (supportSorting)
            {
                MenuItem sortingMenu = new MenuItem();
                sortingMenu.Header = TLanguage.GetString(TID.ContextMenu_Sorting);
                items.Add(sortingMenu);

                // Each sorting item binds IsChecked two-way to the target's Sorting property
                // through a SortingConverter whose parameter names that item's sort mode. Both
                // items therefore follow the same property. The path is EntityBrowser's Sorting,
                // so the binding resolves only when the target exposes that property.
                Binding binding = new Binding();
                binding.Converter = new SortingConverter();
                binding.ConverterParameter = EntityBrowserSorting.Name;
                binding.Source = target;
                binding.Mode = BindingMode.TwoWay;
                binding.Path = new PropertyPath(nameof(EntityBrowser.Sorting));
                MenuItem byName = new MenuItem();
                byName.Header = TLanguage.GetString(TID.ContextMenu_ByName);
                byName.IsCheckable = true;
                byName.SetBinding(MenuItem.IsCheckedProperty, binding);
                sortingMenu.Items.Add(byName);

                // A new Binding is required because WPF forbids changing a Binding after
                // SetBinding has used it, and this item needs a different ConverterParameter.
                binding = new Binding();
                binding.Converter = new SortingConverter();
                binding.ConverterParameter = EntityBrowserSorting.Type;
                binding.Source = target;
                binding.Mode = BindingMode.TwoWay;
                binding.Path = new PropertyPath(nameof(EntityBrowser.Sorting));
                MenuItem byType = new MenuItem();
                byType.Header = TLanguage.GetString(TID.ContextMenu_ByType);
                byType.IsCheckable = true;
                byType.SetBinding(MenuItem.IsCheckedProperty, binding);
                sortingMenu.Items.Add(byType);
            }

            // The show-offline toggle and its separator are left out entirely in Security Center
            // Compact.
            if (!FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                MenuItem showOfflineMenuItem = new MenuItem();
                showOfflineMenuItem.Header = TLanguage.GetString(TID.ContextMenu_ShowOfflineEntities);
                showOfflineMenuItem.IsCheckable = true;
                Binding showOfflineBinding = new Binding()
                {
                    Source = target,
                    Mode = BindingMode.TwoWay,
                    Path = new PropertyPath(EntityBrowser.AreOfflineEntitiesShownProperty.Name)
                };
                showOfflineMenuItem.SetBinding(MenuItem.IsCheckedProperty, showOfflineBinding);

                // The same one-way visibility binding drives both the toggle and the separator
                // below. When the target's CanFilterOfflineEntities is false, the converter
                // collapses both together.
                var showOfflineVisibilityBinding = new Binding()
                {
                    Source = target,
                    Mode = BindingMode.OneWay,
                    Path = new PropertyPath(EntityBrowser.CanFilterOfflineEntitiesProperty.Name),
                    Converter = new System.Windows.Controls.BooleanToVisibilityConverter(),
                };
                showOfflineMenuItem.SetBinding(MenuItem.VisibilityProperty, showOfflineVisibilityBinding);
                items.Add(showOfflineMenuItem);

                Separator additionalOptionsSeparator = new Separator()
                {
                    Style = (Style)Application.Current.Resources["PianoGlassMenuSeparator"]
                };
                additionalOptionsSeparator.SetBinding(MenuItem.VisibilityProperty, showOfflineVisibilityBinding);
                items.Add(additionalOptionsSeparator);
            }

            MenuItem refreshMenu = new MenuItem();
            refreshMenu.Header = TLanguage.GetString(TID.ContextMenu_Reload);
            // The Refresh routed command is sent to the target, so the reload is handled by
            // whatever command binding the target has for it.
            refreshMenu.Command = NavigationCommands.Refresh;
            refreshMenu.CommandTarget = target;
            items.Add(refreshMenu);
        }

        /// <summary>
        /// Adds the custom menu items to a list.
        /// </summary>
        /// <param name="items">The list to add the item to.</param>
        /// <param name="selectedEntities">The selected entities.</param>
        /// <param name="target">The parent target of the context menu.</param>
        public virtual bool AddCustomMenuItems(IList items, IList<Guid> selectedEntities, UIElement target)
        {
            // Returns true when at least one added entry is visible; AddMenuItems uses this to
            // decide whether to add its separator.
            bool menusAdded = false;
            var menuitems = new List<MenuItem>();

            if (Workspace.Services.Get<IContextualActionsService>() is { } contextualActionsService)
            {
                var context = new EntityBrowserContextualActionContext(target, selectedEntities);
                var entries = contextualActionsService.BuildMenuItems(context);

                foreach (var entry in entries)
                {
                    items.Add(entry);
                    menuitems.Add(entry);
                    // Hidden entries are still added to items but do not count. For example, three
                    // entries with one Visible give true, and three Collapsed give false.
                    menusAdded |= entry.Visibility == Visibility.Visible;
                }
            }

            // The partition toggle is offered only when the user is an administrator, the
            // application runs as Security Center Compact, and exactly one entity is selected. If
            // any of these fails, the method returns right away.
            if (!Proxy.IsAdministrator || !FeatureAvailabilityManager.IsSecurityCenterCompact || selectedEntities.Count != 1)
            {
                return menusAdded;
            }

            Guid entityId = selectedEntities[0];
            IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            // An unknown entity, or a missing partition below, ends the method without the toggle
            // and keeps the custom entries already added.
            if(entity == null)
            {
                return menusAdded;
            }

            IBOPartition rootPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
            IBOPartition scCompactRestrictedPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SCCompactRestrictedPartition);

            if (rootPartition == null || scCompactRestrictedPartition == null)
            {
                return menusAdded;
            }

            bool isInRoot = rootPartition.Children.Contains(entityId);
            bool isInRestricted = scCompactRestrictedPartition.Children.Contains(entityId);

            // The item shows as checked only when the entity is in the restricted partition and
            // not in root. An entity in restricted only is checked; one in root only, in both, or
            // in neither is unchecked.
            bool isNowUnrestricted = !isInRoot && isInRestricted;

            MenuItem covertToUnrestricted = new MenuItem();
            covertToUnrestricted.Header = TLanguage.GetString(TID.AdvancedMenu_ConfigurationDummyTooltip);
            covertToUnrestricted.IsChecked = isNowUnrestricted;

            // OnMenuCovertClick reads the id back from the sender's Tag with a cast to Guid.
            covertToUnrestricted.Tag = selectedEntities[0];
            covertToUnrestricted.Click += OnMenuCovertClick;
            items.Add(covertToUnrestricted);
            menusAdded |= covertToUnrestricted.Visibility == Visibility.Visible;

            return menusAdded;
        }

        /// <summary>
        /// Recomputes membership from the current partitions instead of using the checked state
        /// captured when the menu was built, then flips it. An entity in restricted only is added
        /// to root and removed from restricted; any other case is removed from root and added to
        /// restricted. Nothing changes if either partition cannot be loaded.
        /// </summary>
        private void OnMenuCovertClick(object sender, RoutedEventArgs e)
        {
            Guid entityId = (Guid)((MenuItem)sender).Tag;
            IBOPartition rootPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
            IBOPartition scCompactRestrictedPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SCCompactRestrictedPartition);

            if (rootPartition == null || scCompactRestrictedPartition == null)
            {
                return;
            }

            bool isInRoot = rootPartition.Children.Contains(entityId);
            bool isInRestricted = scCompactRestrictedPartition.Children.Contains(entityId);

            bool isNowUnrestricted = !isInRoot && isInRestricted;

            if (isNowUnrestricted)
            {
                rootPartition.AddChild(entityId);
                scCompactRestrictedPartition.RemoveChild(entityId);
            }
            else
            {
                rootPartition.RemoveChild(entityId);
                scCompactRestrictedPartition.AddChild(entityId);
            }

            // Reached only when both partitions were found and both child edits were made; the
            // early return above skips it.
            Proxy.EntityManager.UpdateDS();
        }

        #endregion Methods
    }
}
