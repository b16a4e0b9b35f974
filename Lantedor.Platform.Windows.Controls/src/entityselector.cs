/*
 * Keeps a list of selected entity GUIDs and shows it in one of two ways: as a single pick in a
 * combo box, or in advanced mode as sorted EntityItem rows resolved through the workspace proxy.
 * Initialize must supply a workspace before anything else; most handlers return early while the
 * workspace or its proxy is missing, and the browsers are set up lazily by Refresh or the Provider
 * getter. Entities are added through a modeless popup when CanConfigure is set and through a modal
 * dialog otherwise, and removed through the remove command. Changes to SelectedEntities feed
 * UpdateSelection, which rebuilds the rows and picks the mode, while the m_isUpdating flag stops
 * that rebuild and the combo handler from re-entering each other. Proxy invalidation and removal
 * notifications are queued onto the control's dispatcher before they touch the collections.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Collections;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    public partial class EntitySelector : UserControl, IDisposable
    {
        /// <summary>
        /// Defaults to true. When false, the IsAdvanced coercion returns false whatever else is
        /// set, so this setting overrides AlwaysAllowAdvancedMode, ShowAdvancedModeOnly and unknown
        /// entities.
        /// </summary>
        public static readonly DependencyProperty AllowAdvancedModeProperty = DependencyProperty.Register(
            "AllowAdvancedMode",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(true));

        /// <summary>
        /// Registered without metadata, so it defaults to false.
        /// </summary>
        public static readonly DependencyProperty AllowNameFilteringProperty = DependencyProperty.Register(
            "AllowNameFiltering",
            typeof(bool),
            typeof(EntitySelector));

        /// <summary>
        /// When true, and AllowAdvancedMode is also true, the IsAdvanced coercion forces the value
        /// to true even if false is proposed.
        /// </summary>
        internal static readonly DependencyProperty AlwaysAllowAdvancedModeProperty = DependencyProperty.Register(
            "AlwaysAllowAdvancedMode",
            typeof(bool),
            typeof(EntitySelector));

        /// <summary>
        /// Chooses how the add command browses for entities: the modeless EntityBrowserModalPopup
        /// when true, the modal EntityBrowserDlg when false. The value is also copied onto the
        /// popup.
        /// </summary>
        internal static readonly DependencyProperty CanConfigureProperty = DependencyProperty.Register(
            "CanConfigure",
            typeof(bool),
            typeof(EntitySelector));

        /// <summary>
        /// UpdateSelection resets this to true on every rebuild. It becomes false only when exactly
        /// one entity is selected, that entity is synchronised, and AllowSynchronizedEntities is
        /// false.
        /// </summary>
        internal static readonly DependencyProperty CanChangeSingleSelectionProperty = DependencyProperty.Register(
            "CanChangeSingleSelection",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(true));

        /// <summary>
        /// Recomputed on every change to m_entityItems and true while any row is an UnknownsItem.
        /// Both the IsAdvanced coercion and UpdateMode use it to force advanced mode.
        /// </summary>
        private static readonly DependencyProperty ContainsUnknownEntitiesProperty = DependencyProperty.Register(
            "ContainsUnknownEntities",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(false));

        /// <summary>
        /// Every set first goes through OnPropertyIsAdvancedCoerceValue. The changed callback only
        /// acts when the effective value becomes false.
        /// </summary>
        public static readonly DependencyProperty IsAdvancedProperty = DependencyProperty.Register(
            "IsAdvanced",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(false, OnPropertyIsAdvancedChanged, OnPropertyIsAdvancedCoerceValue));

        /// <summary>
        /// Set to true just before the modal dialog's ShowDialog and back to false after it
        /// returns. Each change raises IsDialogOpenChanged with the new value.
        /// </summary>
        internal static readonly DependencyProperty IsDialogOpenProperty = DependencyProperty.Register(
            "IsDialogOpen",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(OnPropertyIsDialogOpenChanged));

        /// <summary>
        /// Defaults to true. While true, the current selection is passed to the popup or dialog as
        /// excluded entities, so the same GUID cannot be picked twice.
        /// </summary>
        public static readonly DependencyProperty ShouldExcludeSelectedEntitiesProperty = DependencyProperty.Register(
            "ShouldExcludeSelectedEntities",
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(true));

        /// <summary>
        /// While true, UpdateMode sets IsAdvanced to true on every call. The coercion can still
        /// turn it back to false if AllowAdvancedMode is false.
        /// </summary>
        public static readonly DependencyProperty ShowAdvancedModeOnlyProperty = DependencyProperty.Register(
            "ShowAdvancedModeOnly",
            typeof(bool),
            typeof(EntitySelector));

        /// <summary>
        /// Defaults to int.MaxValue, so there is effectively no limit. The add command uses it both
        /// to enable itself and to work out how many more entities the browser may return.
        /// </summary>
        public static readonly DependencyProperty MaximumSelectionCountProperty = DependencyProperty.Register("MaximumSelectionCount",
            typeof(int), typeof(EntitySelector), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Display rows rebuilt from SelectedEntities: one row per resolved entity, plus at most
        /// one UnknownsItem that groups all unresolved GUIDs.
        /// </summary>
        private readonly RangeObservableCollection<EntityItem> m_entityItems = new RangeObservableCollection<EntityItem>();
        /// <summary>
        /// Sorted view over m_entityItems using EntityItemComparer. Because of this sort, re-adding
        /// a refreshed row at the end of the collection does not change its displayed position.
        /// </summary>
        private readonly ListCollectionView m_entityItemsView;
        /// <summary>
        /// True only inside Refresh. It stops combo selection changes caused by refreshing from
        /// raising SelectedEntititesChanged.
        /// </summary>
        private bool m_isRefreshing;
        /// <summary>
        /// Guard against re-entry. While it is set, changes to SelectedEntities do not call
        /// UpdateSelection, and combo selection changes are ignored.
        /// </summary>
        private bool m_isUpdating;

        /// <summary>
        /// Assigned only by Initialize. While it is null, the add command and proxy-dependent
        /// methods do nothing.
        /// </summary>
        private IWorkspace m_workspace;

        public bool AllowAdvancedMode
        {
            get
            {
                return (bool)GetValue(EntitySelector.AllowAdvancedModeProperty);
            }
            set
            {
                SetValue(EntitySelector.AllowAdvancedModeProperty, value);
            }
        }

        public bool AllowNameFiltering
        {
            get
            {
                return (bool)GetValue(EntitySelector.AllowNameFilteringProperty);
            }
            set
            {
                SetValue(EntitySelector.AllowNameFilteringProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether synchronized entities can be included in the selection.
        /// </summary>
        public bool AllowSynchronizedEntities
        {
            get; set;
        }

        public bool AlwaysAllowAdvancedMode
        {
            get
            {
                return (bool)GetValue(EntitySelector.AlwaysAllowAdvancedModeProperty);
            }
            set
            {
                SetValue(EntitySelector.AlwaysAllowAdvancedModeProperty, value);
            }
        }

        public bool CanConfigure
        {
            get
            {
                return (bool)GetValue(EntitySelector.CanConfigureProperty);
            }
            set
            {
                SetValue(EntitySelector.CanConfigureProperty, value);
            }
        }

        internal bool CanChangeSingleSelection
        {
            get
            {
                return (bool)GetValue(EntitySelector.CanChangeSingleSelectionProperty);
            }
            private set
            {
                SetValue(EntitySelector.CanChangeSingleSelectionProperty, value);
            }
        }

        public bool ContainsUnknownEntities
        {
            get
            {
                return (bool)GetValue(EntitySelector.ContainsUnknownEntitiesProperty);
            }
            private set
            {
                SetValue(EntitySelector.ContainsUnknownEntitiesProperty, value);
            }
        }

        /// <summary>
        /// When false, GUIDs that do not resolve to an entity stay in SelectedEntities but get no
        /// row, so ContainsUnknownEntities stays false for them.
        /// </summary>
        public bool DisplayUnknownItems
        {
            get; set;
        }

        /// <summary>
        ///     Gets or sets a value that represents the text to display when nothing is selected.
        /// </summary>
        public string EmptySelectionMessage
        {
            get
            {
                return m_entityComboBox.EmptySelectionMessage;
            }

            set
            {
                m_entityComboBox.EmptySelectionMessage = value;
            }
        }

        /// <summary>
        ///     Gets the entities shown in the list.
        /// </summary>
        public RangeObservableCollection<EntityItem> EntityItems
        {
            get
            {
                return m_entityItems;
            }
        }

        public ICollectionView EntityItemsView
        {
            get
            {
                return m_entityItemsView;
            }
        }

        /// <summary>
        /// GUIDs the browsers must not offer. The add command passes them to the popup or dialog
        /// each time it runs, but the combo box receives a copy only when InitializeBrowser runs.
        /// </summary>
        public RangeObservableCollection<Guid> ExcludedEntitites
        {
            get;
        } = new RangeObservableCollection<Guid>();

        public ICollectionView FilteredEntityItems
        {
            get;
        }

        /// <summary>
        ///     Gets or sets the entity types handled by the browsers.
        /// </summary>
        public IEntityTypeCollectionData EntityTypes
        {
            get; set;
        }

        public bool IsAdvanced
        {
            get
            {
                return (bool)GetValue(EntitySelector.IsAdvancedProperty);
            }
            set
            {
                SetValue(EntitySelector.IsAdvancedProperty, value);
            }
        }

        public bool IsDialogOpen
        {
            get
            {
                return (bool)GetValue(EntitySelector.IsDialogOpenProperty);
            }
            private set
            {
                SetValue(EntitySelector.IsDialogOpenProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the minimum height of the selection list.
        /// </summary>
        public double ListHeight
        {
            get
            {
                return m_entityListBox.MinHeight;
            }

            set
            {
                m_entityListBox.MinHeight = value;
            }
        }

        public int MaximumSelectionCount
        {
            get
            {
                return (int)GetValue(EntitySelector.MaximumSelectionCountProperty);
            }
            set
            {
                SetValue(EntitySelector.MaximumSelectionCountProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the entitytypes that are selectable in the ModalPopup and combobox.
        /// </summary>
        public IEntityTypeCollection SelectableEntityTypes
        {
            get; set;
        }

        /// <summary>
        ///     GUIDs of selected items
        /// </summary>
        public RangeObservableCollection<Guid> SelectedEntities
        {
            get;
        } = new RangeObservableCollection<Guid>();

        public Type ViewType
        {
            get; set;
        }

        /// <summary>
        /// The getter runs InitializeBrowser first. Reading it can therefore initialize the combo
        /// box and list box, push every setting into them and call UpdateMode.
        /// </summary>
        public EntityBrowserProvider Provider
        {
            get
            {
                InitializeBrowser();
                return m_entityComboBox.Provider;
            }
        }

        public SearchProviderBase SearchProvider
        {
            get => m_entityComboBox.SearchProvider;
            set => m_entityComboBox.SearchProvider = value;
        }

        /// <summary>
        ///     Whether the selected items should be excluded from selection while using the select dialog or not. By default,
        ///     this is true.
        /// </summary>
        public bool ShouldExcludeSelectedEntities
        {
            get
            {
                return (bool)GetValue(EntitySelector.ShouldExcludeSelectedEntitiesProperty);
            }
            set
            {
                SetValue(EntitySelector.ShouldExcludeSelectedEntitiesProperty, value);
            }
        }

        public bool ShowAdvancedModeOnly
        {
            get
            {
                return (bool)GetValue(EntitySelector.ShowAdvancedModeOnlyProperty);
            }
            set
            {
                SetValue(EntitySelector.ShowAdvancedModeOnlyProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to allow a guid empty to be populated in the combobox by default
        /// </summary>
        public bool IsEmptyGuidAllowed
        {
            get; set;
        }

        #region Events

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        public event EventHandler ComboEntityBrowserDropDownClosed;

        public event EventHandler ComboEntityBrowserDropDownOpened;

        public event EventHandler<bool> IsDialogOpenChanged;

        public event EventHandler<EventArgs> SelectedEntititesChanged;

        #endregion Events

        #region Constructors

        /// <summary>
        /// The sorted view and the rows handler are created before InitializeComponent. The
        /// defaults for AllowSynchronizedEntities and IsEmptyGuidAllowed are set here, before any
        /// browser is initialized with them.
        /// </summary>
        public EntitySelector()
        {
            m_entityItemsView = new ListCollectionView(m_entityItems) { CustomSort = new EntityItemComparer() };
            m_entityItems.CollectionChanged += OnEntityItemsCollectionChanged;
            AllowSynchronizedEntities = true;
            IsEmptyGuidAllowed = true;

            InitializeComponent();

            EntityTypes = new EntityTypeCollectionData();
            // Do not search by default
            SelectableEntityTypes = new EntityTypeCollection();
            // Subscribed last, so building the default collections above does not trigger
            // UpdateSelection.
            SelectedEntities.CollectionChanged += OnSelectedEntitiesCollectionChanged;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        ///     Releases the resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches the combo handlers and disposes both child browsers before unhooking the
            // collection and proxy handlers. UnsubscribeProxy only detaches if m_workspace is
            // still the workspace that was subscribed.
            m_entityComboBox.SelectionChanged -= OnEntityComboBoxSelectionChanged;
            m_entityComboBox.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            m_entityComboBox.Dispose();
            m_entityListBox.Dispose();
            m_entityItems.CollectionChanged -= OnEntityItemsCollectionChanged;
            SelectedEntities.CollectionChanged -= OnSelectedEntitiesCollectionChanged;
            UnsubscribeProxy();
        }

        #endregion Public methods

        #region Private virtuals (property coerce)

        /// <summary>
        /// The static callbacks forward to instance methods of the selector and ignore any other
        /// DependencyObject.
        /// </summary>
        private static void OnPropertyIsAdvancedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EntitySelector)?.OnIsAdvancedChanged();
        }

        /// <summary>
        /// Coerces only when the target is an EntitySelector and the value is a bool; otherwise the
        /// proposed value passes through unchanged.
        /// </summary>
        private static object OnPropertyIsAdvancedCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is EntitySelector selector && baseValue is bool value)
            {
                return selector.OnIsAdvancedCoerceValue(value);
            }

            return baseValue;
        }

        private static void OnPropertyIsDialogOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EntitySelector)?.OnIsDialogOpenChanged();
        }

        #endregion Private virtuals (property coerce)

        #region Private event handlers

        private void OnBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            BeforeQueryLaunched?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the modeless popup closing. m_isUpdating stays set while SelectedEntities is
        /// edited, so the collection handler does not rebuild the rows after each change and a
        /// single UpdateSelection runs at the end.
        /// </summary>
        private void OnBrowserPopupClosed(object sender, EventArgs eventArgs)
        {
            if (!(sender is EntityBrowserModalPopup popup)) return;

            m_isUpdating = true;
            // First drops selected GUIDs whose rows refer to deleted entities, whether or not the
            // popup was confirmed. The bool result seeds updateNeeded.
            var updateNeeded = SelectedEntities.Remove(EntityItems.Where(e => e.Entity?.Deleted ?? false).Select(e => e.Guid));

            // Picks from the popup are added only when the user confirmed; a cancelled popup adds
            // nothing.
            if (popup.IsSelectionConfirmed)
            {
                SelectedEntities.AddRange(popup.SelectedEntities);
                updateNeeded = true;
            }

            // Handlers are detached before Dispose so that the disposed popup keeps no reference
            // back to this control.
            popup.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            popup.Closed -= OnBrowserPopupClosed;
            popup.Dispose();

            if (updateNeeded && SelectedEntititesChanged != null)
            {
                SelectedEntititesChanged(this, EventArgs.Empty);
            }

            UpdateSelection();
            m_isUpdating = false;
        }

        /// <summary>
        /// Adding stays enabled while the selection is below the limit. For example, with a maximum
        /// of 3 and 3 selected, add is disabled.
        /// </summary>
        private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SelectedEntities.Count < MaximumSelectionCount;
        }

        /// <summary>
        /// Both branches set up the browser the same way, but they finish differently. The popup is
        /// shown without blocking and its result arrives in OnBrowserPopupClosed. The dialog
        /// blocks, and its result is applied here inside the using block.
        /// </summary>
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_workspace == null)
            {
                return;
            }

            if (CanConfigure)
            {
                var popup = new EntityBrowserModalPopup();
                if (ViewType != null)
                {
                    popup.OverrideProvider(EntityType.Unknown, ViewType);
                }
                popup.Initialize(m_workspace);
                popup.AllowSynchronizedEntities = AllowSynchronizedEntities;
                popup.CanConfigure = CanConfigure;
                // The browser may return only the remaining slots. Example: maximum 5 with 3
                // selected gives a limit of 2, and since 3 < 4 the mode is Multiple. With 4
                // selected the limit is 1, and since 4 < 4 is false the mode is Single.
                popup.MaximumSelectionCount = MaximumSelectionCount - SelectedEntities.Count;
                popup.SelectionMode = SelectedEntities.Count < MaximumSelectionCount - 1
                    ? SelectionMode.Multiple
                    : SelectionMode.Single;

                if (ShouldExcludeSelectedEntities)
                {
                    popup.ExcludedEntities.AddRange(SelectedEntities);
                }

                if (ExcludedEntitites.Count > 0)
                {
                    popup.ExcludedEntities.AddRange(ExcludedEntitites);
                }

                popup.EntityTypes.AddRange(EntityTypes);

                foreach (EntityType entityType in SelectableEntityTypes)
                {
                    // Each selectable type is registered with an empty byte array as its value.
                    popup.SelectableEntityTypes.Add(entityType, new byte[0]);
                }

                popup.BeforeQueryLaunched += OnBeforeQueryLaunched;
                popup.Closed += OnBrowserPopupClosed;
                popup.Show();
                // The list filter is cleared as soon as the popup opens, not after the user
                // confirms.
                m_listFilterTextBox?.ClearFilter();
            }
            else
            {
                using (var dlg = new EntityBrowserDlg())
                {
                    if (ViewType != null)
                    {
                        dlg.OverrideProvider(EntityType.Unknown, ViewType);
                    }
                    dlg.Initialize(m_workspace);
                    dlg.AllowSynchronizedEntities = AllowSynchronizedEntities;
                    dlg.MaximumSelectionCount = MaximumSelectionCount - SelectedEntities.Count;
                    dlg.SelectionMode = SelectedEntities.Count < MaximumSelectionCount - 1 ? SelectionMode.Multiple : SelectionMode.Single;

                    if (ShouldExcludeSelectedEntities)
                    {
                        dlg.ExcludedEntities.AddRange(SelectedEntities);
                    }

                    if (ExcludedEntitites.Count > 0)
                    {
                        dlg.ExcludedEntities.AddRange(ExcludedEntitites);
                    }

                    dlg.EntityTypes.AddRange(EntityTypes);
                    dlg.SelectableEntityTypes.AddRange(SelectableEntityTypes);

                    // Reading Provider runs InitializeBrowser. Only the logged-on-users provider
                    // contributes application types to the dialog.
                    if (Provider is EntityBrowserLoggedOnUsersView loggedOnUsersProvider)
                    {
                        dlg.ApplicationTypes.AddRange(loggedOnUsersProvider.ApplicationTypes);
                    }

                    dlg.BeforeQueryLaunched += OnBeforeQueryLaunched;
                    IsDialogOpen = true;
                    // ShowDialog returns a nullable bool. Only an explicit true, meaning the user
                    // confirmed, clears the filter, adds the picks and raises
                    // SelectedEntititesChanged.
                    if (dlg.ShowDialog() == true)
                    {
                        m_listFilterTextBox?.ClearFilter();
                        SelectedEntities.AddRange(dlg.SelectedEntities);
                        SelectedEntititesChanged?.Invoke(this, EventArgs.Empty);
                    }

                    IsDialogOpen = false;
                    dlg.BeforeQueryLaunched -= OnBeforeQueryLaunched;
                }
            }
        }

        /// <summary>
        /// Starts disabled and stays disabled without a proxy. Removal is allowed only when an
        /// empty selection is acceptable or some GUID would remain. Example: 2 entities selected,
        /// both rows highlighted and IsEmptyGuidAllowed false: 2 &gt; 2 fails, so remove is
        /// disabled. An UnknownsItem counts as one highlighted row even though it can stand for
        /// several GUIDs.
        /// </summary>
        private void OnCommandRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (m_workspace?.Proxy == null)
            {
                return;
            }

            var selectedItems = m_entityListBox.SelectedItems.Cast<EntityItem>().ToList();

            if (selectedItems.Count > 0)
            {
                if (IsEmptyGuidAllowed || SelectedEntities.Count > selectedItems.Count)
                {
                    // Removal is enabled if any selected row is removable. RemoveItems removes
                    // only the removable rows and skips synchronized ones that CanRemoveItem
                    // rejects.
                    if (selectedItems.Any(CanRemoveItem))
                    {
                        e.CanExecute = true;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the highlighted rows to RemoveItems, which skips any rows CanRemoveItem rejects.
        /// </summary>
        private void OnCommandRemoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedItems = m_entityListBox.SelectedItems.Cast<EntityItem>().ToList();
            RemoveItems(selectedItems);
        }

        /// <summary>
        /// Goes through the IsAdvanced coercion, so it has no effect while AllowAdvancedMode is
        /// false.
        /// </summary>
        private void OnButtonShowMoreClick(object sender, EventArgs e)
        {
            IsAdvanced = true;
        }

        /// <summary>
        /// Forwards the combo box's own sender rather than this control.
        /// </summary>
        private void OnComboEntityBrowserDropDownClosed(object sender, EventArgs e)
        {
            ComboEntityBrowserDropDownClosed?.Invoke(sender, e);
        }

        /// <summary>
        /// Forwards the combo box's own sender rather than this control.
        /// </summary>
        private void OnComboEntityBrowserDropDownOpened(object sender, EventArgs e)
        {
            ComboEntityBrowserDropDownOpened?.Invoke(sender, e);
        }

        /// <summary>
        /// Replaces the whole selection with the combo box's single entity, and Guid.Empty clears
        /// it. The check on m_isUpdating keeps UpdateSelection's own assignment to the combo from
        /// echoing back here.
        /// </summary>
        private void OnEntityComboBoxSelectionChanged(object sender, EventArgs e)
        {
            if (m_workspace?.Proxy == null)
            {
                return;
            }

            if (!m_isUpdating)
            {
                // Held while SelectedEntities is cleared and refilled, so
                // OnSelectedEntitiesCollectionChanged skips the rebuild, because the single row is
                // built by hand below.
                m_isUpdating = true;
                SelectedEntities.Clear();
                EntityItems.Clear();

                if (m_entityComboBox.SelectedEntity != Guid.Empty)
                {
                    SelectedEntities.Add(m_entityComboBox.SelectedEntity);
                    // The row is created directly, without copying the entity name as
                    // GetSelectedItems does.
                    EntityItems.Add(new EntityItem(m_workspace.Proxy, m_entityComboBox.SelectedEntity));
                }

                // Raised only for a change the user made, and never during Refresh.
                if (!m_isRefreshing && SelectedEntititesChanged != null && m_entityComboBox.IsUserSelectionChanged)
                {
                    SelectedEntititesChanged(this, EventArgs.Empty);
                }

                m_isUpdating = false;
            }
        }

        /// <summary>
        /// Forces WPF to re-query CanExecute, so the remove command follows the highlighted rows.
        /// </summary>
        private void OnEntityListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Leaving advanced mode refreshes the combo and then re-reads its selection, which reduces
        /// SelectedEntities to the combo's single entity or to none.
        /// </summary>
        private void OnIsAdvancedChanged()
        {
            if (!IsAdvanced)
            {
                m_entityComboBox.Refresh();
                OnEntityComboBoxSelectionChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rules are checked in order. Disallowing advanced mode wins; otherwise
        /// AlwaysAllowAdvancedMode or unknown rows force true; otherwise the proposed value stands.
        /// Example: with unknowns present, setting false yields true.
        /// </summary>
        private bool OnIsAdvancedCoerceValue(bool proposedValue)
        {
            if (!AllowAdvancedMode)
            {
                return false;
            }

            if (AlwaysAllowAdvancedMode || ContainsUnknownEntities)
            {
                return true;
            }

            return proposedValue;
        }

        private void OnIsDialogOpenChanged()
        {
            IsDialogOpenChanged?.Invoke(this, IsDialogOpen);
        }

        /// <summary>
        /// Only updates whose entity type is in EntityTypes are kept, so an empty EntityTypes
        /// refreshes nothing. The GUID list is built now, and the rows are changed later on the
        /// dispatcher.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Only refresh changed items.
            var updatedEntities = e.Updates.Where(update => EntityTypes.Contains(update.EntityType)).Select(d => d.EntityGuid).ToList();

            // Each affected row is replaced by a fresh EntityItem so that it re-reads the entity
            // from the proxy. GUIDs that have no row are ignored.
            Action invoke = () =>
                            {
                                foreach (var entity in updatedEntities)
                                {
                                    var oldItem = EntityItems.FirstOrDefault(item => item.Guid == entity);
                                    if (oldItem != null)
                                    {
                                        EntityItems.Remove(oldItem);
                                        EntityItems.Add(new EntityItem(m_workspace.Proxy, entity));
                                    }
                                }
                            };

            // Queues the work onto the control's dispatcher thread, so EntityItems is only
            // modified there.
            Dispatcher.BeginInvoke(invoke);
        }

        /// <summary>
        /// Unlike invalidation, removals are not filtered by entity type. Each removed GUID loses
        /// both its row and its place in SelectedEntities.
        /// </summary>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            // Only consider removed items.
            var removedEntities = e.Updates.Select(d => d.EntityGuid).ToList();

            Action invoke = () =>
                            {
                                foreach (var entity in removedEntities)
                                {
                                    var entityToRemove = EntityItems.FirstOrDefault(item => item.Guid == entity);
                                    if (entityToRemove != null)
                                    {
                                        EntityItems.Remove(entityToRemove);
                                    }

                                    if (SelectedEntities.Contains(entity))
                                    {
                                        SelectedEntities.Remove(entity);
                                    }
                                }
                            };

            Dispatcher.BeginInvoke(invoke);
        }

        /// <summary>
        /// Runs on every change to the rows, including each Clear and AddRange during a rebuild.
        /// </summary>
        private void OnEntityItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recheck errors.
            ContainsUnknownEntities = m_entityItems.Any(x => x is UnknownsItem);
        }

        /// <summary>
        /// Rebuilds the rows after outside edits to SelectedEntities. Edits made while m_isUpdating
        /// is set are left to the code that set it.
        /// </summary>
        private void OnSelectedEntitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!m_isUpdating)
            {
                UpdateSelection();
            }
        }

        #endregion Private event handlers

        #region Public methods

        /// <summary>
        /// Only stores the workspace and hooks proxy events; the browsers are initialized later by
        /// Refresh or Provider. SubscribeProxy expects the workspace to have a proxy.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            SubscribeProxy();
        }

        /// <summary>
        /// The combo is refreshed only for zero or one selected entity, because a larger selection
        /// is shown in the list. m_isRefreshing suppresses SelectedEntititesChanged while that
        /// happens.
        /// </summary>
        public void Refresh()
        {
            if (m_workspace?.Proxy == null)
            {
                return;
            }

            m_isRefreshing = true;
            InitializeBrowser();

            if (SelectedEntities.Count <= 1)
            {
                m_entityComboBox.Refresh();
            }

            m_isRefreshing = false;
        }

        /// <summary>
        /// Rebuilds the rows from SelectedEntities. The selected entities are prefetched with these
        /// flags before GetSelectedItems resolves each one.
        /// </summary>
        public void UpdateSelection()
        {
            if (m_workspace?.Proxy == null)
            {
                return;
            }

            try
            {
                m_isUpdating = true;
                CanChangeSingleSelection = true;
                EntityItems.Clear();

                const ValidFlags prefetchFlags = ValidFlags.Access | ValidFlags.DefaultSchedule | ValidFlags.Partitions
                                                 | ValidFlags.Translation;

                PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, SelectedEntities, prefetchFlags);
                EntityItems.AddRange(GetSelectedItems());

                // Exactly one GUID is mirrored into the combo, and none clears it. With two or
                // more, the combo is left unchanged. Any SelectionChanged raised here is ignored
                // because m_isUpdating is set.
                if (SelectedEntities.Count == 1)
                {
                    m_entityComboBox.SelectedEntity = SelectedEntities[0];

                    if (!AllowSynchronizedEntities)
                    {
                        var entity = m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(m_entityComboBox.SelectedEntity);

                        if (entity != null && entity.Synchronised)
                        {
                            CanChangeSingleSelection = false;
                        }
                    }
                }
                else if (SelectedEntities.Count == 0)
                {
                    m_entityComboBox.SelectedEntity = Guid.Empty;
                }

                // UpdateMode can only switch advanced mode on. Shrinking the selection never
                // returns the control to combo mode.
                UpdateMode();
            }
            finally
            {
                // The finally block clears the guard even if the prefetch or a lookup throws.
                m_isUpdating = false;
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Null rows cannot be removed. Synchronised entities are protected only while
        /// AllowSynchronizedEntities is false, and an UnknownsItem with no Entity is always
        /// removable.
        /// </summary>
        private bool CanRemoveItem(EntityItem item)
        {
            if (item == null)
            {
                return false;
            }

            if (!AllowSynchronizedEntities)
            {
                var entity = item.Entity;

                if (entity != null && entity.Synchronised)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The first block runs once, guarded by the combo's Workspace being null. The settings
        /// after it are pushed again on every call.
        /// </summary>
        private void InitializeBrowser()
        {
            if (m_entityComboBox.Workspace == null)
            {
                m_entityComboBox.Initialize(m_workspace);
                m_entityListBox.Initialize(m_workspace);
                m_entityComboBox.SelectionChanged += OnEntityComboBoxSelectionChanged;
            }

            if (ViewType != null && m_entityComboBox.ViewType != ViewType)
            {
                m_entityComboBox.ViewType = ViewType;
            }

            // Types are copied only when non-empty, so clearing EntityTypes here leaves the
            // combo's previous types in place.
            if (EntityTypes.Count > 0)
            {
                m_entityComboBox.EntityTypes.Clear();
                m_entityComboBox.EntityTypes.AddRange(EntityTypes);
            }

            if (SelectableEntityTypes.Count > 0)
            {
                m_entityComboBox.SelectableEntityTypes.Clear();
                m_entityComboBox.SelectableEntityTypes.AddRange(SelectableEntityTypes);
            }

            // Without an explicit ViewType, the combo picks its own mode.
            if (ViewType == null)
            {
                m_entityComboBox.AutoDetermineMode();
            }

            m_entityComboBox.AllowSynchronizedEntities = AllowSynchronizedEntities;
            m_entityComboBox.IsEmptyGuidAllowed = IsEmptyGuidAllowed;
            // A snapshot copy; later changes to ExcludedEntitites reach the combo only on the next
            // InitializeBrowser.
            m_entityComboBox.ExcludedEntities = new List<Guid>(ExcludedEntitites);
            // Removing before adding keeps exactly one subscription across repeated calls.
            m_entityComboBox.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            m_entityComboBox.BeforeQueryLaunched += OnBeforeQueryLaunched;

            UpdateMode();
        }

        /// <summary>
        /// Example: SelectedEntities {A resolved, B unresolved, Guid.Empty} gives rows [A] and
        /// unknowns [B]. With DisplayUnknownItems set, the result is [A, UnknownsItem(B)].
        /// Guid.Empty is dropped without producing a row.
        /// </summary>
        private IList<EntityItem> GetSelectedItems()
        {
            var result = new List<EntityItem>(SelectedEntities.Count);
            var unknowns = new List<Guid>();

            foreach (Guid entityGuid in SelectedEntities)
            {
                var entityItem = new EntityItem(m_workspace.Proxy, entityGuid);

                if (entityItem.Entity != null)
                {
                    entityItem.Name = entityItem.Entity.Name;
                    result.Add(entityItem);
                }
                else if (entityGuid != Guid.Empty)
                {
                    unknowns.Add(entityGuid);
                }
            }

            if (DisplayUnknownItems && unknowns.Count > 0)
            {
                result.Add(new UnknownsItem(unknowns));
            }

            return result;
        }

        /// <summary>
        /// Requires a non-null Proxy once a workspace is set.
        /// </summary>
        private void SubscribeProxy()
        {
            if (m_workspace != null)
            {
                m_workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                m_workspace.Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
            }
        }

        private void UnsubscribeProxy()
        {
            if (m_workspace != null)
            {
                m_workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                m_workspace.Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
            }
        }

        /// <summary>
        /// ShowAdvancedModeOnly returns early. Otherwise, more than one row or any unknown row
        /// switches to advanced mode, and nothing here switches it back off.
        /// </summary>
        private void UpdateMode()
        {
            // Determine the control's mode
            if (ShowAdvancedModeOnly)
            {
                IsAdvanced = true;
                return;
            }

            if (EntityItems.Count > 1 || ContainsUnknownEntities)
            {
                IsAdvanced = true;
            }
        }

        /// <summary>
        /// An UnknownsItem expands to all of its GUIDs. Rows rejected by CanRemoveItem are skipped,
        /// and the event and mode update happen only if at least one GUID was collected.
        /// </summary>
        private void RemoveItems(List<EntityItem> selectedItems)
        {
            var guidsToRemove = new List<Guid>();

            foreach (EntityItem item in selectedItems.Where(CanRemoveItem))
            {
                if (item is UnknownsItem)
                {
                    guidsToRemove.AddRange(((UnknownsItem)item).Guids);
                }
                else
                {
                    guidsToRemove.Add(item.Guid);
                }
            }

            if (guidsToRemove.Any())
            {
                SelectedEntities.Remove(guidsToRemove);
                SelectedEntititesChanged?.Invoke(this, EventArgs.Empty);
                UpdateMode();
            }
        }

        #endregion Private methods
    }
}
