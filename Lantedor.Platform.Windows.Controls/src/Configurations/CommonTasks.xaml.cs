/*
 * Shows the contextual actions for a configuration page as menu items, and puts the same actions
 * into the page's entity browser context menu. Initialize must run first: it stores the workspace,
 * proxy and page, hooks page, proxy and active-monitor events, installs the menu provider and
 * fetches the root action definitions. Page events, entity invalidations and page activation
 * rebuild the menu through UpdateActions, which clears m_actionItems and wraps each definition
 * again. Each wrapper is evaluated against a context built from the page's selection, and it stays
 * collapsed until that evaluation makes it available. Dispose clears the items and detaches every
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Windows.Controls.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Workspace.Monitors;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    public partial class CommonTasks : UserControl, IDisposable
    {
        #region Nested ActionItemBase Class
        public abstract class ActionItemBase : MenuItem
        {
            /// <summary>
            /// A read-only property registered through a key, so only this class and its subclasses
            /// can set it through the protected setter. It defaults to false, so new items start
            /// unavailable, and the change callback keeps Visibility in step with it.
            /// </summary>
            private static readonly DependencyPropertyKey IsAvailablePropertyKey = DependencyProperty.RegisterReadOnly("IsAvailable", typeof(bool), typeof(ActionItemBase), new PropertyMetadata(false, OnPropertyIsAvailableChanged));

            public bool IsAvailable
            {
                get
                {
                    return (bool)GetValue(IsAvailablePropertyKey.DependencyProperty);
                }
                protected set
                {
                    SetValue(IsAvailablePropertyKey, value);
                }
            }

            protected ActionItemBase(IContextualActionBase source)
            {
                // The header and icon are bound before the item is collapsed. Collapsing here is
                // needed because IsAvailable already starts at false, so its callback won't fire
                // until Update sets it to true.
                ApplyBindings(source);
                Visibility = Visibility.Collapsed;
            }

            protected void ApplyBindings(IContextualActionBase source)
            {
                // The header reads Name from the action object through a one-way binding, so the
                // menu item never writes back to the action.
                Binding bind = new Binding();
                bind.Source = source;
                bind.Mode = BindingMode.OneWay;
                bind.Path = new PropertyPath("Name");
                BindingExpressionBase bindexpr = SetBinding(HeaderProperty, bind);
                // The icon is an Image capped at 16 pixels high, with its Source bound one-way to
                // the action's Icon and scaled in high quality.
                Image image = new Image();
                image.MaxHeight = 16;
                RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                bind = new Binding();
                bind.Source = source;
                bind.Mode = BindingMode.OneWay;
                bind.Path = new PropertyPath("Icon");
                bindexpr = image.SetBinding(Image.SourceProperty, bind);
                Icon = image;
            }

            /// <summary>
            /// Implementations evaluate the context and set IsAvailable, which in turn shows or
            /// hides the item.
            /// </summary>
            public abstract void Update(IContextualActionContext context);

            private void OnIsAvailableChanged()
            {
                if (IsAvailable)
                {
                    Visibility = Visibility.Visible;
                }
                else
                {
                    Visibility = Visibility.Collapsed;
                }
            }

            private static void OnPropertyIsAvailableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                // The static change callback only forwards to the instance when d is an
                // ActionItemBase, and it runs only when the value actually changes.
                var item = d as ActionItemBase;
                item?.OnIsAvailableChanged();
            }
        }

        #endregion

        #region Nested CommonTaskMenuItem Class
        private sealed class CommonTaskMenuItem : MenuItem
        {
            /// <summary>
            /// Builds an implicit style keyed by this type from the "PianoGlassMenuItem" resource
            /// when that resource exists. Any exception, for example from a null
            /// Application.Current, is traced instead of thrown, because an exception escaping a
            /// static constructor would leave the type unusable.
            /// </summary>
            static CommonTaskMenuItem()
            {
                try
                {
                    if (Application.Current.Resources["PianoGlassMenuItem"] is Style basicItemStyle)
                    {
                        var style = new Style(typeof(CommonTaskMenuItem), basicItemStyle);
                        Application.Current.Resources.Add(typeof(CommonTaskMenuItem), style);
                    }
                }
                catch (Exception ex)
                {
                    ApplicationDiagnostic.Trace("Crash in CommonTaskMenuItem.cctor()", ex);
                }
            }

            public CommonTaskMenuItem(IContextualAction action, IConfigurationContextualActionContext context)
            {
                // The action and its context are fixed at construction, so every click runs
                // against the same context.
                m_action = action;
                m_context = context;

                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            }

            protected override void OnClick()
            {
                // base.OnClick raises Click and any bound command before the action runs.
                base.OnClick();
                m_action.Execute(m_context);
            }

            private readonly IContextualAction m_action;
            private readonly IConfigurationContextualActionContext m_context;
        }
        #endregion

        #region Nested CommonTasks.ContextualActionItem Class

        /// <summary>
        /// Class for CommonTasks action items
        /// </summary>
        public sealed class ContextualActionItem : ActionItemBase
        {
            /// <summary>
            /// Exposed as a dependency property so the menu item template can bind to the action's
            /// split menu.
            /// </summary>
            public static readonly DependencyProperty SplitMenuProperty = DependencyProperty.Register("SplitMenu", typeof(ContextMenu), typeof(ContextualActionItem));

            private readonly IContextualAction m_action;
            private IContextualActionContext m_context;

            public IContextualAction ContextualAction
            {
                get
                {
                    return m_action;
                }
            }

            public ContextMenu SplitMenu
            {
                get
                {
                    return (ContextMenu)GetValue(SplitMenuProperty);
                }
                set
                {
                    SetValue(SplitMenuProperty, value);
                }
            }

            /// <inheritdoc/>
            public ContextualActionItem(IContextualAction action) : base(action)
            {
                // FindResource throws when the key can't be resolved, so a missing
                // "CommonTasksMenuItem" style makes construction fail.
                Style = (Style)FindResource("CommonTasksMenuItem");
                m_action = action;
            }

            public override void Update(IContextualActionContext context)
            {
                // The context is kept so that a later click executes against the context from the
                // most recent Update.
                m_context = context;
                IContextualAction action = ContextualAction;
                // A null action counts as available: the ?? turns a null CanExecute result into
                // true.
                IsAvailable = action?.CanExecute(context) ?? true;
                SplitMenu = action?.SplitMenu;
                // The split-menu style is chosen again on every Update, because the action's
                // SplitMenu may appear or disappear between evaluations.
                Style = action?.SplitMenu != null ? (Style)FindResource("CommonTasksMenuItemSplitMenu") : (Style)FindResource("CommonTasksMenuItem");
            }

            /// <summary>
            /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
            /// </summary>
            public override void OnApplyTemplate()
            {
                base.OnApplyTemplate();
                // PART_SplitButton is optional in the template. When it is present, its click is
                // routed to OnClick so that it runs the action too. Changing Style in Update can
                // apply a new template, and the new button gets hooked then.
                if (Template.FindName("PART_SplitButton", this) is SplitButton splitButton)
                {
                    splitButton.Click += OnSplitButtonClick;
                }
            }

            protected override void OnClick()
            {
                base.OnClick();
                var action = m_action;
                // Nothing runs until Update has supplied a context and found the action available.
                if (IsAvailable && m_context != null && action != null)
                {
                    action.Execute(m_context);
                }
            }

            private void OnSplitButtonClick(object sender, RoutedEventArgs e)
            {
                OnClick();
            }
        }

        #endregion

        #region Nested CommonTasks.ContextualActionGroupItem Class

        /// <summary>
        /// Class for CommonTasks Group Item
        /// </summary>
        public sealed class ContextualActionGroupItem : ActionItemBase
        {
            private readonly IContextualActionGroup m_group;
            /// <summary>
            /// Child wrappers are built once, in the constructor. They are also the submenu's
            /// ItemsSource.
            /// </summary>
            private readonly List<ActionItemBase> m_actions = new List<ActionItemBase>();

            /// <summary>
            /// Gets the Actions of the Group
            /// </summary>
            public IList<ActionItemBase> Actions
            {
                get
                {
                    return m_actions;
                }
            }

            /// <summary>
            /// Gets the Corresponding Group
            /// </summary>
            public IContextualActionGroup Group
            {
                get
                {
                    return m_group;
                }
            }

            /// <inheritdoc/>
            public ContextualActionGroupItem(IContextualActionGroup group) : base(group)
            {
                Style = (Style)FindResource("CommonTasksMenuItemGroup");
                m_group = group;

                // Children are wrapped in ascending Priority order. Groups are checked first, so
                // an object that is both a group and an action becomes a nested group. Entries
                // that are neither are skipped.
                foreach (var action in group.Actions.OrderBy(a => a.Priority))
                {
                    if (action is IContextualActionGroup)
                    {
                        ContextualActionGroupItem groupItem = new ContextualActionGroupItem(action as IContextualActionGroup);
                        // Nested groups take this group's style rather than looking up their own.
                        groupItem.Style = Style;
                        m_actions.Add(groupItem);
                    }
                    else if (action is IContextualAction)
                    {
                        ContextualActionItem actionItem = new ContextualActionItem((IContextualAction)action);
                        var style = (Style)FindResource("CommonTasksMenuItem");
                        actionItem.Style = style;
                        m_actions.Add(actionItem);
                    }
                }

                ItemsSource = m_actions;
            }

            /// <inheritdoc/>
            public override void Update(IContextualActionContext context)
            {
                // The group is available when any child is. For example, children with
                // availability false, true and false give true, while an empty group stays
                // unavailable and collapsed. Every child is updated, even after one has turned out
                // to be available.
                bool visible = false;
                foreach (ActionItemBase actionItem in m_actions)
                {
                    actionItem.Update(context);
                    visible |= actionItem.IsAvailable;
                }
                IsAvailable = visible;
            }
        }

        #endregion

        #region EntityBrowserEditorMenuProvider Class

        /// <summary>
        /// Feeds the entity browser's context menu: the common tasks are added first, followed by
        /// the base provider's items.
        /// </summary>
        private sealed class EntityBrowserEditorMenuProvider : EntityBrowserConfigurationMenuProvider
        {
            public EntityBrowserEditorMenuProvider(CommonTasks commonTasks)
                : base(commonTasks.m_page as ConfigurationPage)
            {
                m_commonTasks = commonTasks;
            }

            #region Overrides

            public override void AddMenuItems(IList items, IList<Guid> selectedEntities, UIElement target, bool supportSorting, bool addCustom)
            {
                m_commonTasks.BuildCommonTasksContextMenu(items, selectedEntities);
                // addCustom is always passed as true, whatever the caller asked for.
                base.AddMenuItems(items, selectedEntities, target, supportSorting, true);
            }

            #endregion

            private readonly CommonTasks m_commonTasks;
        }

        #endregion

        /// <summary>
        /// The items currently shown. They are exposed read-only through ContextualActionItems and
        /// replaced wholesale by BuildActionsMenu.
        /// </summary>
        private readonly ObservableCollection<ActionItemBase> m_actionItems = new ObservableCollection<ActionItemBase>();
        private EntityBrowserEditorMenuProvider m_menuProvider;
        private IConfigurationPage m_page;
        /// <summary>
        /// The root action and group definitions fetched from the service in Initialize. Actions
        /// are cloned from here on every rebuild.
        /// </summary>
        private IList<IContextualActionBase> m_items;

        /// <summary>
        /// Gets the list of CommonTasks
        /// </summary>
        public ReadOnlyObservableCollection<ActionItemBase> ContextualActionItems { get; }

        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the entity id.
        /// </summary>
        protected System.Guid SelectedEntity { get; private set; }

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        static CommonTasks()
        {
            try
            {
                // Merges the menu resource dictionary into the application resources, once per
                // type initialization and only when an application exists. Any failure is
                // swallowed, so the control can still be constructed without those resources.
                if (Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Configurations\\BottomPane\\CommonTasksMenusResources.xaml", UriKind.Relative)) is ResourceDictionary resources && Application.Current != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(resources);
                }
            }
            catch
            {
                // ignored
            }
        }

        public CommonTasks()
        {
            // The read-only view wraps m_actionItems, so it reflects every Clear and Add made by
            // later rebuilds.
            ContextualActionItems = new ReadOnlyObservableCollection<ActionItemBase>(m_actionItems);
            SelectedEntity = Guid.Empty;
            InitializeComponent();
        }

        public void Dispose()
        {
            // Unsubscribing goes through the stored Workspace, Proxy and m_page, so the handlers
            // are removed from the same objects they were added to.
            m_actionItems.Clear();
            UnsubscribeWorkspace();
            UnsubscribeProxy();
            UnsubscribePage();
        }

        private void OnActiveMonitorActivePageChanged(object sender, ActivePageChangedEventArgs e)
        {
            // Rebuilds only when the newly active page is the one this control was initialized
            // with.
            if (e.NewPage != null && m_page == e.NewPage)
            {
                UpdateActions();
            }
        }

        private void OnPageDeletedCompleted(object sender, DeleteCompletedEventArgs e)
        {
            // Force regeneration of menus because the underlying page changed
            UpdateActions();
        }

        private void OnPageRefreshRequired(object sender, RefreshRequiredEventArgs e)
        {
            // Update the action menu to reflect the changes.
            UpdateActions();
        }

        private void OnPageSelectedEntitiesChanged(object sender, EventArgs e)
        {
            // SelectedEntity is set only for an exact single selection. Zero entities or two
            // entities both leave it at Guid.Empty.
            Guid selectedEntity = Guid.Empty;
            if (m_page.SelectedEntities.Count == 1)
            {
                selectedEntity = m_page.SelectedEntities[0];
            }

            SelectedEntity = selectedEntity;

            // No rebuild happens while the page is deleting. DeleteCompleted triggers the rebuild
            // afterwards instead.
            if (!m_page.IsDeleting)
            {
                UpdateActions();
            }
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            bool updateRequired = false;

            // The update for SelectedEntity is found with IndexOf on a probe carrying None flags
            // and type. Which entry matches is decided by EventUpdateData's equality.
            int index = e.Updates.IndexOf(new EventUpdateData(SelectedEntity, ValidFlags.None, EntityType.None));

            if (index >= 0)
            {
                EventUpdateData eventUpdateData = e.Updates[index];

                // A rebuild is needed when the update has the Child flag set, is an alarm
                // maintenance-mode change, is a door unlock-schedule change, or is an output
                // device whose flags are exactly Name. For example, an output device with Name
                // plus Child still qualifies through Child.
                if (((ValidFlags)eventUpdateData.ValidFlag & ValidFlags.Child) == ValidFlags.Child
                    || IsAlarmMaintenanceUpdate(eventUpdateData)
                    || IsDoorMaintenanceUpdate(eventUpdateData)
                    || (eventUpdateData.EntityType == EntityType.OutputDevice && (ValidFlags)eventUpdateData.ValidFlag == ValidFlags.Name))
                {
                    updateRequired = true;
                }
            }

            // A change to the system configuration's manual presence timeout forces a rebuild
            // whatever is selected.
            if (e.Updates.Any(item => item.EntityGuid == Guids.SystemConfiguration && item.ValidFlag.HasFlag(ValidFlags.ManualPresenceTimeout)))
            {
                updateRequired = true;
            }

            if (updateRequired)
            {
                UpdateActions();
            }
        }

        public void BuildCommonTasksContextMenu(IList items, IList<Guid> selectedEntities)
        {
            // The context uses the selection passed in rather than the page's own, so the menu
            // matches the entities the browser menu was opened for.
            var context = new ConfigurationContextualActionContext(this, m_page, selectedEntities);

            // Workspace must already be set by Initialize; a missing service only means no action
            // items are added.
            var service = Workspace.Services.Get<IContextualActionsService>();
            if (service != null)
            {
                var menuItems = service.BuildMenuItems(context);
                if (menuItems != null)
                {
                    foreach (var menuItem in menuItems)
                    {
                        items.Add(menuItem);
                    }
                }
            }

            // Add final separator
            if (items.Count > 0)
            {
                var pianoGlassSeparator = new Separator();
                pianoGlassSeparator.Style = (Style)Application.Current.Resources["PianoGlassMenuSeparator"];
                items.Add(pianoGlassSeparator);
            }
        }

        public void Initialize(IWorkspace workspace, IConfigurationPage page)
        {
            // Workspace and Proxy are assigned before the subscribe helpers run, because those
            // helpers read them and do nothing when they are null.
            Workspace = workspace;
            Proxy = workspace.Proxy;
            SubscribeWorkspace();
            SubscribeProxy();
            m_page = page;
            m_menuProvider = new EntityBrowserEditorMenuProvider(this);
            m_menuProvider.Initialize(Workspace);
            page.EntityBrowserContextMenuProvider = m_menuProvider;
            SubscribePage();

            // Without the contextual actions service, m_items stays unset and no menu is built.
            var service = workspace.Services.Get<IContextualActionsService>();
            if (service != null)
            {
                m_items = service.GetActionItems(ContextualActionContextGuids.Configuration);
                BuildActionsMenu();
            }
        }

        public void UpdateActions()
        {
            BuildActionsMenu();
        }

        /// <summary>
        /// Re-evaluates the existing items without rebuilding them, and collapses the whole control
        /// when none is available. The parameterless overload rebuilds instead and leaves the
        /// control's Visibility alone.
        /// </summary>
        public void UpdateActions(IConfigurationContextualActionContext context)
        {
            bool visible = false;
            foreach (var item in m_actionItems)
            {
                item.Update(context);
                visible |= item.IsAvailable;
            }
            Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void BuildActionsMenu()
        {
            // Add each action to the menu.
            m_actionItems.Clear();

            // Each rebuild evaluates against the page's current selection. This needs m_page and
            // m_items from Initialize.
            var context = new ConfigurationContextualActionContext(this, m_page, m_page.SelectedEntities);
            foreach (var item in m_items)
            {
                try
                {
                    if (item is IContextualAction)
                    {
                        IContextualAction contextAction = (IContextualAction)item;
                        // Actions are cloned, so every rebuild gets fresh instances. Groups are
                        // wrapped directly from the stored definition.
                        var actionItem = new ContextualActionItem((IContextualAction)contextAction.Clone());
                        actionItem.Update(context);
                        m_actionItems.Add(actionItem);
                    }
                    else if (item is IContextualActionGroup)
                    {
                        IContextualActionGroup contextActionGroup = (IContextualActionGroup)item;

                        var actionItem = new ContextualActionGroupItem(contextActionGroup);
                        actionItem.Update(context);

                        // A group with exactly one available child is replaced by that child. With
                        // zero available children, the group is added and stays collapsed. With
                        // three, the group is shown with its submenu.
                        var childs = actionItem.Actions.Where(x => x.IsAvailable).ToList();

                        // Don't show the group if it has a single item
                        if (childs.Count == 1)
                        {
                            m_actionItems.Add(childs[0]);
                        }
                        else
                        {
                            m_actionItems.Add(actionItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Don't want to crash everything if one thing isn't working.
                    var diagnosticService = Workspace?.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IDiagnosticService>();
                    diagnosticService?.Trace("Error updating contextual action", ex);
                }
            }
        }

        private bool IsAlarmMaintenanceUpdate(EventUpdateData eventUpdateData)
        {
            // True only for alarm entities whose flags include MaintenanceMode.
            return eventUpdateData.EntityType == EntityType.Alarm &&
                   ((ValidFlags)eventUpdateData.ValidFlag & ValidFlags.MaintenanceMode) == ValidFlags.MaintenanceMode;
        }

        private bool IsDoorMaintenanceUpdate(EventUpdateData eventUpdateData)
        {
            // True only for door entities whose flags include UnlockSchedule.
            return eventUpdateData.EntityType == EntityType.Door &&
                   ((ValidFlags)eventUpdateData.ValidFlag & ValidFlags.UnlockSchedule) == ValidFlags.UnlockSchedule;
        }

        private void SubscribePage()
        {
            // Every page handler triggers a menu rebuild. The null check lets the subscribe and
            // unsubscribe helpers run even when no page is set.
            if (m_page != null)
            {
                m_page.DeleteCompleted += OnPageDeletedCompleted;
                m_page.RefreshRequired += OnPageRefreshRequired;
                m_page.SelectedEntitiesChanged += OnPageSelectedEntitiesChanged;
            }
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        private void SubscribeWorkspace()
        {
            if (Workspace != null)
            {
                // The handler is attached to whatever monitor is active at Initialize time.
                var monitor = Workspace.ActiveMonitor;
                if (monitor != null)
                {
                    monitor.ActivePageChanged += OnActiveMonitorActivePageChanged;
                }
            }
        }

        private void UnsubscribePage()
        {
            if (m_page != null)
            {
                m_page.DeleteCompleted -= OnPageDeletedCompleted;
                m_page.RefreshRequired -= OnPageRefreshRequired;
                m_page.SelectedEntitiesChanged -= OnPageSelectedEntitiesChanged;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        private void UnsubscribeWorkspace()
        {
            if (Workspace != null)
            {
                // The active monitor is read again here, so the handler is removed from whichever
                // monitor is active at Dispose.
                var monitor = Workspace.ActiveMonitor;
                if (monitor != null)
                {
                    monitor.ActivePageChanged -= OnActiveMonitorActivePageChanged;
                }
            }
        }
    }
}
