/*
 * A WPF dialog that saves a tile layout under a container picked in one entity browser, tagged
 * with partitions picked in a second browser. Initialize must run first: it sets up both browsers,
 * the page service, the converters, the deleter and the drag-drop manager. Each selection change
 * in the main browser fills in the name, logical ID, parent and partitions, then recomputes the
 * bound permission flags through RefreshIsLayoutValid. The apply command asks for confirmation
 * when the name already exists under the parent, saves through the page service and closes only on
 * success. Copy, paste, delete and rename act on tile layouts, and copy and paste pass GUIDs
 * through the clipboard as comma-separated text.
 */
namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    using Lantedor.Platform.Windows.Controls.Configurations;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Synergis.Windows.Data.Commands;
    using Lantedor.Synergis.Windows.Data.Converters;
    using Lantedor.Synergis.Windows.Data.Extensions;
    using Lantedor.Synergis.Windows.Data.Tasks;
    using Lantedor.Workspace;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Lantedor;
    using Lantedor.Directory.Proxy.Helpers;
    using Lantedor.Windows.Controls;

    public partial class SaveTileLayoutDlg : WorkspaceWindow
    {
        /// <summary>
        /// True while OnSelectionChanged runs, so partition changes it makes do not start their own
        /// validation pass; the handler validates once itself at the end.
        /// </summary>
        bool m_isRefreshingPartitions;
        /// <summary>
        /// First accessible partition recorded by HasAccessToPartitions. RefreshIsLayoutValid
        /// selects it when no partition is selected, and it stays Guid.Empty when no partition
        /// qualifies.
        /// </summary>
        Guid m_defaultPartition = Guid.Empty;
        EntityDeleter m_entityDeleter;
        EntityBrowserDragDropManager m_entityBrowserDragDropManager =
            new EntityBrowserDragDropManager();
        IPageService m_pageService;
        /// <summary>
        /// Layout the form currently refers to: the selected layout itself, or a child of the
        /// selected area whose name equals LayoutName. It is null otherwise, and it drives
        /// validation and parent assignment.
        /// </summary>
        IBOTileLayout m_selectedTileLayout;
        /// <summary>
        /// Gates the keyboard copy, paste and delete actions. OnSelectionChanged sets it from
        /// partition access, and RefreshIsLayoutValid overwrites it from the move and modify
        /// checks.
        /// </summary>
        public static readonly DependencyProperty CanExecuteActionProperty =
            DependencyProperty.Register(nameof(CanExecuteAction), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(false));
        public bool CanExecuteAction
        {
            get => (bool)GetValue(CanExecuteActionProperty);
            set => SetValue(CanExecuteActionProperty, value);
        }

        public static readonly DependencyProperty CanChangePartitionProperty =
            DependencyProperty.Register(nameof(CanChangePartition), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(true));
        public bool CanChangePartition
        {
            get => (bool)GetValue(CanChangePartitionProperty);
            set => SetValue(CanChangePartitionProperty, value);
        }

        /// <summary>
        /// Mirrors the add-access result of the last RefreshIsLayoutValid run. That run also reads
        /// it back, so a false value keeps later renames of the selected layout in the restricted
        /// branch.
        /// </summary>
        public static readonly DependencyProperty CanModifyPropertiesProperty =
            DependencyProperty.Register(nameof(CanModifyProperties), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(true));
        public bool CanModifyProperties
        {
            get => (bool)GetValue(CanModifyPropertiesProperty);
            set => SetValue(CanModifyPropertiesProperty, value);
        }

        public static readonly DependencyProperty CanPasteProperty =
            DependencyProperty.Register(nameof(CanPaste), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(false));
        public bool CanPaste
        {
            get => (bool)GetValue(CanPasteProperty);
            set => SetValue(CanPasteProperty, value);
        }

        public static readonly DependencyProperty CanRenameProperty =
            DependencyProperty.Register(nameof(CanRename), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(false));
        public bool CanRename
        {
            get => (bool)GetValue(CanRenameProperty);
            set => SetValue(CanRenameProperty, value);
        }

        /// <summary>
        /// One of the four conditions of the ApplyChanges CanExecute check, recomputed on every
        /// name key-up, partition change and selection change.
        /// </summary>
        public static readonly DependencyProperty IsLayoutValidProperty =
            DependencyProperty.Register(nameof(IsLayoutValid), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(true));
        public bool IsLayoutValid
        {
            get => (bool)GetValue(IsLayoutValidProperty);
            set => SetValue(IsLayoutValidProperty, value);
        }

        /// <summary>
        /// False only while the selection is an existing tile layout; selecting an area, another
        /// entity or nothing sets it to true.
        /// </summary>
        public static readonly DependencyProperty IsNewLocationProperty =
            DependencyProperty.Register(nameof(IsNewLocation), typeof(bool), typeof(SaveTileLayoutDlg), new PropertyMetadata(false));
        public bool IsNewLocation
        {
            get => (bool)GetValue(IsNewLocationProperty);
            set => SetValue(IsNewLocationProperty, value);
        }

        public static readonly DependencyProperty LayoutNameProperty =
            DependencyProperty.Register(nameof(LayoutName), typeof(string), typeof(SaveTileLayoutDlg), new PropertyMetadata(string.Empty));
        public string LayoutName
        {
            get => (string)GetValue(LayoutNameProperty);
            set => SetValue(LayoutNameProperty, value);
        }

        /// <summary>
        /// Null means no logical ID. The apply handler then passes 0 to CanSaveTileLayout and -1 to
        /// SaveTileLayout.
        /// </summary>
        public static readonly DependencyProperty LogicalIdProperty =
            DependencyProperty.Register(nameof(LogicalId), typeof(int?), typeof(SaveTileLayoutDlg), new PropertyMetadata(0));
        public int? LogicalId
        {
            get => (int?)GetValue(LogicalIdProperty);
            set => SetValue(LogicalIdProperty, value);
        }

        /// <summary>
        /// Container the layout is saved under. It starts at the system configuration root, and
        /// Guid.Empty disables ApplyChanges.
        /// </summary>
        public static readonly DependencyProperty ParentIdProperty =
            DependencyProperty.Register(nameof(ParentId), typeof(Guid), typeof(SaveTileLayoutDlg), new PropertyMetadata(Guid.Empty));
        public Guid ParentId
        {
            get => (Guid)GetValue(ParentIdProperty);
            set => SetValue(ParentIdProperty, value);
        }

        public UserTaskHelper TaskHelper { get; private set; }

        public ITileLayout TileLayout { get; set; }

        /// <summary>
        /// These commands are static, so the gestures the constructor adds are attached to objects
        /// shared by every instance of the dialog.
        /// </summary>
        public static RoutedUICommand ApplyChanges = new RoutedUICommand("ApplyChanges", nameof(ApplyChanges), typeof(SaveTileLayoutDlg));
        public static RoutedUICommand CloseWindow = new RoutedUICommand("CloseWindow", nameof(CloseWindow), typeof(SaveTileLayoutDlg));

        public SaveTileLayoutDlg()
        {
            InitializeComponent();
            ApplyChanges.InputGestures.Add(new KeyGesture(Key.Return));
            CloseWindow.InputGestures.Add(new KeyGesture(Key.Escape));
        }

        /// <summary>
        /// Takes the layout content to save, its proposed name and its logical ID. Initialize must
        /// still be called with a workspace before the browsers and page service are usable.
        /// </summary>
        public SaveTileLayoutDlg(ITileLayout layout, string layoutName, int? logicalId)
            : this()
        {
            TileLayout = layout;
            LayoutName = layoutName;
            LogicalId = logicalId;
        }

        void OnBtnCopyClick(object sender, RoutedEventArgs e)
        {
            CopySelectedEntities();
        }

        void OnBtnDeleteClick(object sender, RoutedEventArgs e)
        {
            DeleteSelectedEntities();
        }

        void OnBtnPasteClick(object sender, RoutedEventArgs e)
        {
            PasteCopiedEntities();
        }

        /// <summary>
        /// Rename starts only when the selected entity resolves as a tile layout; areas and other
        /// entities are ignored.
        /// </summary>
        void OnBtnRenameClick(object sender, RoutedEventArgs e)
        {
            var selectedEntity = Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(m_entityBrowser.SelectedEntity);
            if (selectedEntity != null)
            {
                m_entityBrowser.StartRenameEntity(m_entityBrowser.SelectedEntity);
            }
        }

        /// <summary>
        /// Requires a name that is not blank after trimming, a parent, at least one partition and a
        /// valid layout. For example, a name of three spaces trims to empty and disables the
        /// command.
        /// </summary>
        void OnCommandApplyChangesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !string.IsNullOrEmpty(LayoutName.Trim())
                          && ParentId != Guid.Empty
                          && m_partitionsSelector.SelectedEntities.Any()
                          && IsLayoutValid;
        }

        /// <summary>
        /// When a layout with this name already exists under ParentId, the user must answer Yes to
        /// continue. A No leaves result false, nothing is saved and the dialog stays open.
        /// </summary>
        void OnCommandApplyChangesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            bool result = true;
            if (m_pageService != null && m_pageService.GetTileLayoutFromName(LayoutName, ParentId) != Guid.Empty)
            {
                result = EmoMessageBox.Show(string.Format(TLanguage.GetString(13740), LayoutName), string.Empty, TLanguage.GetString(7223), TLanguage.GetString(18),
                                            EmoMessageBoxImage.Warning, EmoMessageBoxInput.YesNo).Input ==
                         EmoMessageBoxInput.Yes;
            }

            bool canSave = false;
            if (result && m_pageService != null)
            {
                // The save is attempted only after CanSaveTileLayout approves the same name,
                // parent and partitions. A missing logical ID becomes 0 for the check and -1 for
                // the save.
                if (m_pageService.CanSaveTileLayout(TileLayout, LayoutName, ParentId, m_partitionsSelector.SelectedEntities.ToList(), LogicalId ?? 0))
                {
                    canSave = m_pageService.SaveTileLayout(TileLayout, LayoutName, ParentId, m_partitionsSelector.SelectedEntities.ToList(), LogicalId ?? -1, true);
                }
            }

            // The browser handlers are detached before closing so that browser events no longer
            // reach the closed dialog.
            if (canSave)
            {
                UnsubscribeEntityBrowser();
                UnsubscribePartitionEntityBrowser();
                Close();
            }
        }

        void OnCommandCloseWindowExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            UnsubscribeEntityBrowser();
            UnsubscribePartitionEntityBrowser();
            Close();
        }

        /// <summary>
        /// Screens keystrokes for the entity browser. Exactly Ctrl alone needs CanExecuteAction and
        /// Modify access on tile layouts, Delete needs Move access, and F2 needs CanRename and View
        /// access. A denied key is marked handled; an allowed F2 is left unhandled.
        /// </summary>
        void OnEntityBrowserPreviewKeyDown(object sender, KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // The comparison is exact, so Ctrl+Shift or other combined modifiers fall through to
            // the else branch.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (!CanExecuteAction || !this.Workspace.Proxy.SecurityManager.HasAccess(EntityAccessLevel.Modify, EntityType.TileLayoutEntity))
                {
                    e.Handled = true;
                    return;
                }

                if (CanExecuteAction && Keyboard.IsKeyDown(Key.C))
                {
                    CopySelectedEntities();
                    return;
                }

                if (Keyboard.IsKeyDown(Key.V))
                {
                    PasteCopiedEntities();
                    return;
                }
            }
            else
            {
                if (Keyboard.IsKeyDown(Key.Delete))
                {
                    if (!CanExecuteAction || !this.Workspace.Proxy.SecurityManager.HasAccess(EntityAccessLevel.Move, EntityType.TileLayoutEntity))
                    {
                        e.Handled = true;
                        return;
                    }
                    DeleteSelectedEntities();
                    return;
                }

                if (Keyboard.IsKeyDown(Key.F2))
                {
                    if (!CanRename || !this.Workspace.Proxy.SecurityManager.HasAccess(EntityAccessLevel.View, EntityType.TileLayoutEntity))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The name is revalidated on every key release, so the apply button follows the typed
        /// text.
        /// </summary>
        void OnLayoutNameKeyUp(object sender, KeyEventArgs e)
        {
            RefreshIsLayoutValid();
        }

        void OnPartitionsSelectionChanged(object sender, EventArgs e)
        {
            // Skipped during OnSelectionChanged, which runs its own validation after it has
            // replaced the partitions.
            if (!m_isRefreshingPartitions)
            {
                RefreshIsLayoutValid();
            }
        }

        void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the dialog from anywhere in the window, detaching the browser handlers
            // first.
            if (e.Key == Key.Escape)
            {
                UnsubscribeEntityBrowser();
                UnsubscribePartitionEntityBrowser();
                Close();
            }
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            // A blank name is replaced by a default localized name first, so GetTileLayoutFromArea
            // has a name to match against the area's children.
            if (string.IsNullOrEmpty(LayoutName))
            {
                LayoutName = TLanguage.GetString(13729);
            }

            // Cleared on every selection; only the layout branch restores it, so saving under an
            // area carries no logical ID.
            LogicalId = null;
            m_isRefreshingPartitions = true;
            Guid selectedEntity = m_entityBrowser.SelectedEntity;
            var selectedEntityData = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(selectedEntity);
            if (selectedEntityData != null)
            {
                // An existing layout copies its name, logical ID, partitions and first
                // hierarchical parent into the form and turns on editing in the browser.
                if (selectedEntityData is IBOTileLayout)
                {
                    m_selectedTileLayout = selectedEntityData as IBOTileLayout;

                    m_entityBrowser.IsEditable = true;
                    LayoutName = selectedEntityData.Name;
                    LogicalId = selectedEntityData.LogicalID;
                    IsNewLocation = false;
                    SetPartitionEntities(selectedEntityData.Partitions?.ToList());

                    var containerEntity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(selectedEntityData.HierarchicalParents.FirstOrDefault());
                    ParentId = containerEntity.EntityGuid;
                    // True only when every partition of the layout passes HasAccessToPartition; a
                    // layout with no partitions yields true because All is true on an empty
                    // sequence.
                    CanExecuteAction = selectedEntityData.Partitions.All(HasAccessToPartition);
                    CanRename = IsLayoutNameEditable(m_selectedTileLayout.EntityGuid);
                }
                else
                {
                    // For an area, this looks for a child layout whose name equals the current
                    // name. For example, selecting an area while the name is "Lobby" picks up a
                    // child layout named "Lobby" if there is one, and the parent then goes through
                    // the area access check.
                    m_selectedTileLayout = GetTileLayoutFromArea(m_entityBrowser.SelectedEntity, LayoutName);
                    AssignParentId(selectedEntityData);
                    m_entityBrowser.IsEditable = false;
                    CanExecuteAction = false;
                    CanRename = false;
                    IsNewLocation = true;
                }
            }
            else
            {
                // The selection did not resolve to an entity, so no layout is referenced and the
                // copy, delete and rename actions are disabled.
                m_selectedTileLayout = null;
                CanExecuteAction = false;
                CanRename = false;
                IsNewLocation = true;
            }

            // Validation and the paste check run before the flag is cleared. Partition changes
            // made by SetPartitionEntities above therefore did not trigger a second pass.
            RefreshIsLayoutValid();
            CheckIfCanPaste();
            m_isRefreshingPartitions = false;
        }

        /// <summary>
        /// Order matters here. The base call provides Workspace and Proxy, and the partition setup
        /// runs HasAccessToPartitions, which records m_defaultPartition. InitializePageService may
        /// close the dialog when no page service exists, and the deleter is created with an empty
        /// policy list.
        /// </summary>
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            TaskHelper = new UserTaskHelper(Workspace);

            InitializeEntityBrowser();
            SubscribeEntityBrowser();

            InitializeEntityBrowserPartition();
            SubscribePartitionEntityBrowser();

            InitializePageService();
            InitializeConverters();

            m_entityDeleter = new EntityDeleter(Array.Empty<IDeletionPolicy>());
            m_entityDeleter.Initialize(workspace);
            m_entityBrowserDragDropManager.Initialize(workspace, null, m_entityBrowser);
        }

        /// <summary>
        /// Does nothing before the browser exists or for Guid.Empty.
        /// </summary>
        public void SelectEntity(Guid entityId)
        {
            if (m_entityBrowser != null && entityId != Guid.Empty)
            {
                m_entityBrowser.SelectEntity(entityId, Guid.Empty);
            }
        }

        /// <summary>
        /// Replaces the whole partition selection and drops Guid.Empty entries. Passing just
        /// m_defaultPartition when no default was found therefore leaves the selection empty.
        /// </summary>
        public void SetPartitionEntities(List<Guid> partitions)
        {
            if (m_partitionsSelector != null)
            {
                m_partitionsSelector.SelectedEntities.Clear();
                m_partitionsSelector.SelectedEntities.AddRange(partitions.Where(p => p != Guid.Empty).ToArray());
            }
        }

        /// <summary>
        /// The selected entity becomes the parent unless it is an area none of whose partitions the
        /// user can view. In that case the parent is cleared, which disables apply, unless
        /// m_selectedTileLayout exists and still has the current name. An area with no partitions
        /// at all also counts as not viewable, since Any is false on an empty list.
        /// </summary>
        void AssignParentId(IBOEntity selectedEntity)
        {
            Guid parent = selectedEntity.EntityGuid;

            if (selectedEntity is IBOArea selectedArea && !selectedArea.Partitions.Any(p =>
                Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, EntityType.Area, p)))
            {
                if (m_selectedTileLayout == null || m_selectedTileLayout.Name != LayoutName)
                {
                    parent = Guid.Empty;
                }
            }

            ParentId = parent;
        }

        /// <summary>
        /// Enables paste when the user can view the selected entity as an area and at least one
        /// comma-separated clipboard item parses to the GUID of an existing tile layout. Split
        /// always returns at least one element, so empty clipboard text yields one empty item,
        /// which fails TryParse.
        /// </summary>
        void CheckIfCanPaste()
        {
            bool isVisible = false;
            var lst = Clipboard.GetText().Split(',').ToList();
            if (lst.Any() &&
                Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(
                    EntityAccessLevel.View,
                    EntityType.Area,
                    m_entityBrowser.SelectedEntity))
            {
                foreach (var item in lst)
                {
                    Guid guid = Guid.Empty;
                    if (Guid.TryParse(item, out guid))
                    {
                        IBOTileLayout tileLayout = Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(guid);
                        if (tileLayout != null)
                        {
                            isVisible = true;
                            break;
                        }
                    }
                }
            }

            CanPaste = isVisible;
        }

        /// <summary>
        /// Writes the selected GUIDs joined by commas, the format that CheckIfCanPaste and
        /// PasteCopiedEntities parse. Areas can be included and are skipped at paste time. With
        /// nothing selected, the clipboard is left unchanged.
        /// </summary>
        void CopySelectedEntities()
        {
            if (m_entityBrowser.SelectedEntities.Any())
            {
                Clipboard.SetText(string.Join(",", m_entityBrowser.SelectedEntities.ToArray()));
            }
        }

        /// <summary>
        /// Only the tile layouts in the selection are passed to the deleter, and the datastore is
        /// updated only after the deleter reports success.
        /// </summary>
        void DeleteSelectedEntities()
        {
            var entitiesToDelete = GetTileLayoutEntities(m_entityBrowser.SelectedEntities);
            if (entitiesToDelete.Any() && m_entityDeleter.DeleteEntities(entitiesToDelete))
            {
                Workspace.Proxy.EntityManager.UpdateDS();
            }
        }

        /// <summary>
        /// Prefetches the given GUIDs in one call, then keeps those of the browser's current
        /// selection that resolve as tile layouts, preserving the selection order.
        /// </summary>
        List<Guid> GetTileLayoutEntities(IList<Guid> entities)
        {
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, entities);
            var guidList = new List<Guid>();
            foreach (var item in m_entityBrowser.SelectedEntities)
            {
                var entity = Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(item);
                if (entity != null)
                {
                    guidList.Add(item);
                }
            }

            return guidList;
        }

        /// <summary>
        /// Returns null when the parent is not an area. Otherwise it returns the first child that
        /// is a tile layout whose name matches exactly with ==, so children named "Main" and "main"
        /// with layoutName "main" return the second one.
        /// </summary>
        IBOTileLayout GetTileLayoutFromArea(Guid parent, string layoutName)
        {
            var boParent = Proxy.EntityManager.GetEntity<IBOArea>(parent);
            if (boParent != null)
            {
                PrefetchHelper.PrefetchEntitiesStandard(Proxy, boParent.HierarchicalChildren);
                return boParent.HierarchicalChildren.Select(child =>
                    Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(child)).FirstOrDefault(boEntity => boEntity != null && boEntity.Name == layoutName);
            }

            return null;
        }

        /// <summary>
        /// Counts the partitions with the ViewTileLayouts privilege that also pass
        /// HasAccessToPartition, and records the first of them as the default. Only more than one
        /// counts as access. For example, with System, A and B where B fails the check, the count
        /// is 1, A becomes the default, and the result is false.
        /// </summary>
        bool HasAccessToPartitions()
        {
            var partitions = Proxy.SecurityManager.GetAllPartitions(Privilege.ViewTileLayouts);
            int numberOfAccessiblePartitions = 0;
            foreach (var item in partitions.Where(HasAccessToPartition))
            {
                numberOfAccessiblePartitions++;
                if (m_defaultPartition == Guid.Empty)
                {
                    m_defaultPartition = item;
                }
            }

            return numberOfAccessiblePartitions > 1;
        }

        /// <summary>
        /// The system partition and partitions that do not resolve as entities are always refused.
        /// Any other partition is accepted when the security manager accepts it for the
        /// AddTileLayouts privilege.
        /// </summary>
        bool HasAccessToPartition(Guid partition)
        {
            if (partition == Lantedor.Synergis.Common.Guids.SystemPartition)
            {
                return false;
            }

            var partitionEntity = Proxy.EntityManager.GetEntity<IBOPartition>(partition);
            if (partitionEntity == null)
            {
                return false;
            }

            return Proxy.SecurityManager.GetAcceptedPartitions(new List<Guid> { partition }, Privilege.AddTileLayouts).Count > 0;
        }

        /// <summary>
        /// The XAML resource converters need the workspace before they can evaluate privileges. A
        /// resource that is missing or of another type is skipped.
        /// </summary>
        void InitializeConverters()
        {
            if (Resources["HasPrivilegeToBooleanConverter"] is HasPrivilegeToBooleanConverter privilegeConverter)
            {
                privilegeConverter.Initialize(Workspace);
            }

            if (Resources["HasPrivilegeToVisibilityConverter"] is HasPrivilegeToVisibilityConverter visibilityConverter)
            {
                visibilityConverter.Initialize(Workspace);
            }
        }

        /// <summary>
        /// Areas and tile layouts are shown, while group data sources are also selectable. The
        /// browser is rooted at the system configuration, which also becomes the first ParentId so
        /// apply can work before any selection.
        /// </summary>
        void InitializeEntityBrowser()
        {
            m_entityBrowser.Initialize(Workspace);
            m_entityBrowser.ViewType = typeof(EntityBrowserLogicalView);
            m_entityBrowser.SelectableEntityTypes.Clear();
            m_entityBrowser.SelectableEntityTypes.Add(EntityType.Area);
            m_entityBrowser.SelectableEntityTypes.Add(EntityType.TileLayoutEntity);
            m_entityBrowser.SelectableEntityTypes.Add(EntityType.EntityGroupDataSource);

            m_entityBrowser.EntityTypes.Clear();
            m_entityBrowser.EntityTypes.Add(EntityType.Area);
            m_entityBrowser.EntityTypes.Add(EntityType.TileLayoutEntity);
            if (m_entityBrowser.ContextMenu != null)
            {
                m_entityBrowser.ContextMenu.DataContext = this;
            }

            m_entityBrowser.Refresh(Lantedor.Synergis.Common.Guids.SystemConfiguration);
            ParentId = Lantedor.Synergis.Common.Guids.SystemConfiguration;
        }

        void InitializeEntityBrowserPartition()
        {
            m_partitionsSelector.Initialize(Workspace);
            m_partitionsSelector.ViewType = typeof(EntityBrowserLogicalPartitionView);
            m_partitionsSelector.EntityTypes.Clear();
            m_partitionsSelector.EntityTypes.Add(EntityType.Partition);
            m_partitionsSelector.Refresh();

            // The selector and its label are hidden when at most one partition is accessible, when
            // there are no root partitions, or when the feature check fails. Validation still
            // reads the hidden selector, which RefreshIsLayoutValid fills with the default
            // partition.
            if (!HasAccessToPartitions() ||
                Proxy.EntityManager.SystemConfiguration.RootPartitions.Count == 0 ||
                !Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1"))
            {
                // Remove this UI if feature is not available
                m_partitionsSelector.Visibility = Visibility.Collapsed;
                m_partitionLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// After each change of partition selection, the AddTileLayouts privilege is applied again
        /// to the selectable items, but only when the provider is the logical partition view.
        /// </summary>
        void OnPartitionSelectorSelectedEntitiesChanged(object sender, EventArgs e)
        {
            if (m_partitionsSelector.Provider is EntityBrowserLogicalPartitionView entityBrowser)
            {
                entityBrowser.ApplyPrivilegeOnSelectableItems(new[] { Privilege.AddTileLayouts });
            }
        }

        /// <summary>
        /// When no page service is registered, the dialog closes immediately. With a null
        /// Workspace, m_pageService stays null and the apply handler saves nothing.
        /// </summary>
        void InitializePageService()
        {
            if (Workspace != null)
            {
                m_pageService = Workspace.Services.Get<IPageService>();
                if (m_pageService == null)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Returns false when the GUID is not a tile layout. Otherwise the result starts true and
        /// becomes false under any listed condition, such as Shared without Running, Shared with
        /// SharedOverride, Synchronised, read-only, or a default system GUID. It also becomes false
        /// without View access, or when the type's definition marks names as not editable.
        /// </summary>
        bool IsLayoutNameEditable(Guid id)
        {
            bool isLayoutNameEditable = false;
            var selectedEntity = Proxy.EntityManager.GetEntity<IBOTileLayout>(id);
            if (selectedEntity != null)
            {
                isLayoutNameEditable = true;
                bool hasPrivilege = Proxy.SecurityManager.HasAccess(EntityAccessLevel.View, EntityType.TileLayoutEntity);

                if ((selectedEntity.Shared && !selectedEntity.Running) ||
                    (selectedEntity.Shared && selectedEntity.SharedOverride) ||
                    selectedEntity.Synchronised ||  // Synchronised entities are not modifiable by user
                    selectedEntity.IsReadOnly ||
                    (selectedEntity.Type == EntityType.ActivatedSharedUserDataSource && !Proxy.EntityManager.CurrentUser.IsAdministrator) ||
                    (selectedEntity.IsImportedFromExternalSystem &&
                     (selectedEntity.Type == EntityType.CustomCamera ||
                      selectedEntity.Type == EntityType.CustomDoor ||
                      selectedEntity.Type == EntityType.CustomInput ||
                      selectedEntity.Type == EntityType.CustomOutput)) ||
                    Lantedor.Synergis.Common.Guids.IsDefaultSystemGuid(selectedEntity.EntityGuid))
                {
                    isLayoutNameEditable = false;
                }

                var boEntityDefinition = GlobalTypes.GetEntityDefinition(selectedEntity.Type);

                if (!hasPrivilege || (boEntityDefinition != null && !boEntityDefinition.IsNameEditable))
                {
                    isLayoutNameEditable = false;
                }
            }

            return isLayoutNameEditable;
        }

        /// <summary>
        /// Each clipboard GUID that resolves as a tile layout is rebuilt by the content builder
        /// service. The result is saved under the current ParentId with the source layout's name
        /// and partitions, logical ID -1 and a final false argument. Unlike apply, there is no
        /// duplicate-name prompt, and nothing is saved when the builder service is missing.
        /// </summary>
        void PasteCopiedEntities()
        {
            var lst = Clipboard.GetText().Split(',').ToList();
            if (lst.Any())
            {
                foreach (var item in lst)
                {
                    Guid guid = Guid.Empty;
                    if (Guid.TryParse(item, out guid))
                    {
                        IBOTileLayout tileLayout = Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(guid);
                        if (tileLayout != null)
                        {
                            Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService builderService =
                                Workspace.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService>();
                            if (builderService != null)
                            {
                                var  tileLayoutContent = builderService.Build(tileLayout);
                                if (tileLayoutContent is ITileLayoutContent)
                                {
                                    m_pageService.SaveTileLayout(tileLayoutContent as ITileLayoutContent, tileLayout.Name, ParentId, tileLayout.Partitions, -1, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes add access and modify access, then sets CanModifyProperties, CanChangePartition
        /// and IsLayoutValid from them. The restricted branch is entered when no partition is
        /// selected, when a new location without a matching layout has an inaccessible partition,
        /// or when properties are locked and the name differs from the selected layout.
        /// </summary>
        void RefreshIsLayoutValid()
        {
            bool hasAccessToAddLayout = true;
            bool hasAccessToModifyLayout = true;

            if (!m_partitionsSelector.SelectedEntities.Any()
                || (!m_partitionsSelector.SelectedEntities.All(HasAccessToPartition) && IsNewLocation && m_selectedTileLayout == null)
                || (!CanModifyProperties && m_selectedTileLayout != null && m_selectedTileLayout.Name != LayoutName))
            {
                // Nothing is selected
                if (!m_partitionsSelector.SelectedEntities.Any())
                {
                    // An empty selection falls back to the default partition. If none was
                    // recorded, Guid.Empty is filtered out and the selection stays empty.
                    SetPartitionEntities(new List<Guid> { m_defaultPartition });
                }

                // No access for the partition
                var validPartitions = m_partitionsSelector.SelectedEntities.Where(p =>
                    !HasAccessToPartition(p) || !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Modify, EntityType.TileLayoutEntity, p)).ToList();

                if (validPartitions.Any())
                {
                    hasAccessToAddLayout = false;
                }
            }
            else if (m_selectedTileLayout != null)
            {
                // With the name unchanged, partition edits are checked against the layout's own
                // partitions: removed ones need Move and added ones need Modify. For example, a
                // layout in {A, B} edited to {B, C} needs Move on A and Modify on C.
                if (m_selectedTileLayout.Name == LayoutName)
                {
                    var selectedEntity = Proxy.EntityManager.GetEntity<IBOEntity>(m_entityBrowser.SelectedEntity);
                    if (selectedEntity != null)
                    {
                        var layoutPartitions = selectedEntity.Partitions;

                        // Check if we removed a partition
                        var validMoveAccessPartitions = layoutPartitions.Where(p => !m_partitionsSelector.SelectedEntities.Contains(p));

                        // Check if new partitions were added
                        var validModifyAccessPartitions = m_partitionsSelector.SelectedEntities.Where(p => !layoutPartitions.Contains(p));

                        hasAccessToModifyLayout =
                            validMoveAccessPartitions.All(p => Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Move, EntityType.TileLayoutEntity, p)) &&
                            validModifyAccessPartitions.All(p => Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Modify, EntityType.TileLayoutEntity, p));
                        CanExecuteAction = hasAccessToModifyLayout;
                    }

                    // Every partition the existing layout already has must also pass the access
                    // and Modify checks, or add access is denied.
                    var validPartitions = m_selectedTileLayout.Partitions.Where(p => !HasAccessToPartition(p) || !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Modify, EntityType.TileLayoutEntity, p)).ToList();

                    if (validPartitions.Any() || !hasAccessToModifyLayout)
                    {
                        hasAccessToAddLayout = false;
                    }
                }

                // For any existing layout, renamed or not, the parent is taken again from its
                // first hierarchical parent through the area access rule.
                AssignParentId(Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(m_selectedTileLayout.HierarchicalParents.FirstOrDefault()));
            }

            CanModifyProperties = hasAccessToAddLayout;
            CanChangePartition = CanModifyProperties && hasAccessToModifyLayout;
            // Valid only with add access, every selected partition accessible, and either no
            // layout, a changed name, or all of the existing layout's partitions accessible.
            IsLayoutValid = hasAccessToAddLayout && m_partitionsSelector.SelectedEntities.All(HasAccessToPartition) &&
                            (m_selectedTileLayout == null || (m_selectedTileLayout != null && (m_selectedTileLayout.Name != LayoutName || m_selectedTileLayout.Partitions.All(HasAccessToPartition))));
        }

        /// <summary>
        /// These methods come in subscribe and unsubscribe pairs. The apply, CloseWindow and Escape
        /// paths call both unsubscribe methods before Close.
        /// </summary>
        void SubscribeEntityBrowser()
        {
            m_entityBrowser.SelectionChanged += OnSelectionChanged;
        }

        void UnsubscribeEntityBrowser()
        {
            m_entityBrowser.SelectionChanged -= OnSelectionChanged;
        }

        void SubscribePartitionEntityBrowser()
        {
            m_partitionsSelector.SelectedEntititesChanged += OnPartitionSelectorSelectedEntitiesChanged;
        }

        void UnsubscribePartitionEntityBrowser()
        {
            m_partitionsSelector.SelectedEntititesChanged -= OnPartitionSelectorSelectedEntitiesChanged;
        }
    }
}
