/*
 * A WPF dialog for choosing which sibling maps act as floors of an area, setting each floor's
 * abbreviation and reordering the floors. Initialize stores the workspace and map id and then sets
 * FloorsArea, whose change handler resolves the area name for the title and calls Load to rebuild
 * Floors from the sibling maps. The CanExecute handlers of the three routed commands gate applying
 * and moving. Applying calls Save, which writes or removes per-area FloorInfo entries on each map
 * and then strips orphan entries. While the window is visible, proxy invalidation events reload
 * the list when the area, a listed map, its area or a related map changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lantedor.Collections;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls.Floors {
    /// <summary>
    /// Interaction logic for FloorsSettingsDlg.xaml
    /// </summary>
    public partial class FloorsSettingsDlg : WorkspaceWindow {

        /// <summary>
        /// Changing this value retitles the window through OnAreaNameChanged.
        /// </summary>
        public static readonly DependencyProperty AreaNameProperty = DependencyProperty.Register(nameof(AreaName),
            typeof(string),
            typeof(FloorsSettingsDlg),
            new PropertyMetadata(string.Empty, OnAreaNamePropertyChanged));

        /// <summary>
        /// The default is Guid.Empty, and WPF raises the change callback only when the value
        /// actually differs, so assigning the same area twice does not reload the list.
        /// </summary>
        public static readonly DependencyProperty FloorsAreaProperty = DependencyProperty.Register(nameof(FloorsArea),
            typeof(Guid),
            typeof(FloorsSettingsDlg),
            new PropertyMetadata(Guid.Empty, OnFloorsAreaPropertyChanged));

        /// <summary>
        /// The row that the move commands act on; their CanExecute handlers stay unhandled while it
        /// is null.
        /// </summary>
        public static readonly DependencyProperty SelectedFloorProperty = DependencyProperty.Register(nameof(SelectedFloor),
            typeof(MapFloorDataItemRow),
            typeof(FloorsSettingsDlg),
            new PropertyMetadata(null));

        /// <summary>
        /// Apply changes to floor visibility
        /// </summary>
        public static RoutedCommand ApplyChanges = new RoutedCommand("ApplyChanges", typeof(FloorsSettingsDlg));

        /// <summary>
        /// Move floor down through switch order
        /// </summary>
        public static RoutedCommand MoveDownFloor = new RoutedCommand("MoveDownFloor", typeof(FloorsSettingsDlg));

        /// <summary>
        /// Move floor up through switch order
        /// </summary>
        public static RoutedCommand MoveUpFloor = new RoutedCommand("MoveUpFloor", typeof(FloorsSettingsDlg));

        /// <summary>
        /// The map whose sibling floors are listed. Load and GetParentArea read it, so it must be
        /// set before FloorsArea.
        /// </summary>
        private Guid m_mapId;

        /// <summary>
        /// Name of the area that is proposing map floors
        /// </summary>
        public string AreaName {
            get { return (string)GetValue(AreaNameProperty); }
            set { base.SetValue(AreaNameProperty, value); }
        }

        /// <summary>
        /// Area containing the map floors
        /// </summary>
        public Guid FloorsArea {
            get { return (Guid)GetValue(FloorsAreaProperty); }
            set { base.SetValue(FloorsAreaProperty, value); }
        }

        /// <summary>
        /// Currently selected map floor
        /// </summary>
        public MapFloorDataItemRow SelectedFloor {
            get { return (MapFloorDataItemRow)GetValue(SelectedFloorProperty); }
            set { base.SetValue(SelectedFloorProperty, value); }
        }

        /// <summary>
        /// Floor list
        /// </summary>
        public SortableObservableCollection<MapFloorDataItemRow> Floors { get; } = new SortableObservableCollection<MapFloorDataItemRow>();

        /// <summary>
        /// Constructor
        /// </summary>
        public FloorsSettingsDlg(Window owner) {
            // Owner is assigned before InitializeComponent, so it is already in place when the
            // XAML-defined content is built.
            Owner = owner;
            InitializeComponent();
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e) {
            // Each row is checked, then the single-checked warning is recomputed.
            if (Floors?.Count > 0) {
                Floors.ForEach(f => {
                    f.IsChecked = true;
                });
                RefreshWarningTextVisibility();
            }
        }

        private void OnButtonUncheckAllClick(object sender, RoutedEventArgs e) {
            if (Floors?.Count > 0) {
                Floors.ForEach(f => {
                    f.IsChecked = false;
                });
                RefreshWarningTextVisibility();
            }
        }

        private static void OnAreaNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as FloorsSettingsDlg)?.OnAreaNameChanged();
        }

        private void OnAreaNameChanged() {
            // A blank name selects resource 14424; otherwise resource 14425 is used as a format
            // string with the area name inserted.
            Title = string.IsNullOrEmpty(AreaName) ? TLanguage.GetString(14424) : string.Format(TLanguage.GetString(14425), AreaName);
        }

        private static void OnFloorsAreaPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as FloorsSettingsDlg)?.OnFloorsAreaChanged();
        }

        private void OnFloorsAreaChanged() {
            string areaName = string.Empty;
            // An empty area skips the proxy lookup and clears the name, but Load still runs below.
            if (FloorsArea != Guid.Empty) {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(FloorsArea);
                if (entity != null) {
                    areaName = entity.Name;
                }
            }
            AreaName = areaName;

            Load();
        }

        private void OnAbbreviationChanged(object sender, EventArgs e) {
            EditableTextBlock editableTextBlock = sender as EditableTextBlock;
            if (editableTextBlock != null) {
                // A blank or whitespace abbreviation is flagged in dark red. The same condition
                // keeps ApplyChanges disabled until every row has text.
                editableTextBlock.Background = string.IsNullOrWhiteSpace(editableTextBlock.Text) ? System.Windows.Media.Brushes.DarkRed : System.Windows.Media.Brushes.Transparent;
            }
        }

        private void OnApplyChangesCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (Floors != null && Floors?.Count >= 0) {
                // Apply is enabled only when the number of checked rows is not exactly one, and
                // every abbreviation is non-blank. With three rows, one checked gives false, while
                // zero or two checked give true.
                e.CanExecute = Floors.Count(f => f.IsChecked) != 1 && Floors.All(f => !string.IsNullOrWhiteSpace(f.Abbreviation));
                e.Handled = true;
            }
        }

        private void OnMoveDownFloorCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (Floors != null && Floors.Any() && SelectedFloor != null) {
                // Floors is sorted by descending OrderPosition, so the row with the minimum
                // position sits last and cannot move further down.
                e.CanExecute = Floors.Min(f => f.OrderPosition) < SelectedFloor.OrderPosition;
                e.Handled = true;
            }
        }

        private void OnMoveUpFloorCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (Floors != null && Floors.Any() && SelectedFloor != null) {
                // The row holding the maximum position is first in the descending list, so it
                // cannot move up.
                e.CanExecute = Floors.Max(f => f.OrderPosition) > SelectedFloor.OrderPosition;
                e.Handled = true;
            }
        }

        private void OnApplyChangesExecuted(object sender, ExecutedRoutedEventArgs e) {
            // Save writes the entries to the map entities before the dialog closes with a true
            // result.
            Save();
            DialogResult = true;
            Close();
        }

        private void OnMoveDownFloorExecuted(object sender, ExecutedRoutedEventArgs e) {
            SwitchFloorOrder(false);
        }

        private void OnMoveUpFloorExecuted(object sender, ExecutedRoutedEventArgs e) {
            SwitchFloorOrder(true);
        }

        private void OnProxyEntityInvalidated(object sender, Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e) {
            // Window is not visible, don't process events.
            if (IsVisible == false) {
                return;
            }

            bool shouldReload = false;

            // A reload is triggered when the floors area itself has its EnableMaps data
            // invalidated.
            if (e.Updates.Any(x => x.EntityGuid == FloorsArea && x.ValidFlag.HasFlag(ValidFlags.EnableMaps))) {
                shouldReload = true;
            } else if (e.Updates.Any(x => Floors.Any(floor => floor.MapId == x.EntityGuid && (x.ValidFlag.HasFlag(ValidFlags.Basic) || x.ValidFlag.HasFlag(ValidFlags.MapPreferences))))) {
                // A reload is also triggered when the Basic or MapPreferences data of any listed
                // map changes.
                shouldReload = true;
            } else if (e.Updates.Any(x => Floors.Any(floor => floor.AreaId == x.EntityGuid && (x.ValidFlag.HasFlag(ValidFlags.Basic) || x.ValidFlag.HasFlag(ValidFlags.MapPreferences))))) {
                // Or when the Basic or MapPreferences data of a listed map's associated area
                // changes.
                shouldReload = true;
            } else {
                // Check if area has been associated to a map
                foreach (Synergis.Routables.Events.EventUpdateData update in e.Updates.Where(x => x.EntityType == Synergis.Common.Enumerations.EntityType.Area && x.ValidFlag.HasFlag(Synergis.Common.Enumerations.ValidFlags.Basic))) {
                    // An area that is a descendant of FloorsArea and now has a map is a candidate
                    // for a new sibling floor.
                    IBOArea area = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(update.EntityGuid);
                    if (area != null && area.HierarchicalParents.Contains(FloorsArea) && area.Map != Guid.Empty) {
                        shouldReload = true;
                        break;
                    }
                }

                // if the map has been reassigned to another area, process it if it is in the same parent
                if (!shouldReload) {
                    // A map whose associated area is a child of FloorsArea may have joined the
                    // siblings after being moved from another area.
                    foreach (Synergis.Routables.Events.EventUpdateData update in e.Updates.Where(x => x.EntityType == EntityType.Map && x.ValidFlag.HasFlag(ValidFlags.Basic))) {
                        IBOMap map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(update.EntityGuid);
                        if (map != null) {
                            IBOEntity parent = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(FloorsArea);
                            if (parent != null && parent.HierarchicalChildren.Contains(map.AssociatedArea)) {
                                shouldReload = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (shouldReload) {
                Load();
            }
        }

        private void OnIsCheckedClick(object sender, RoutedEventArgs e) {
            RefreshWarningTextVisibility();
        }

        public int GetUnusedOrder(int order) {
            // Probes upward from the requested value until no row holds it. With rows at 0, 1 and
            // 3, a request for 1 returns 2.
            while (Floors.Any(f => f.OrderPosition == order))
                order++;

            return order;
        }

        public void Initialize(IWorkspace workspace, Guid mapId, Guid floorsArea) {
            // The base Initialize runs first so that Workspace is available. m_mapId is assigned
            // before FloorsArea because setting FloorsArea triggers Load, which reads m_mapId.
            Initialize(workspace);

            m_mapId = mapId;
            FloorsArea = floorsArea;
        }

        protected override void SubscribeProxy() {
            base.SubscribeProxy();
            if (Workspace?.Proxy?.EntityManager != null) {
                // Hooks invalidation events so OnProxyEntityInvalidated can reload the list.
                Workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        protected override void UnsubscribeProxy() {
            base.UnsubscribeProxy();
            if (Workspace?.Proxy?.EntityManager != null) {
                Workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            // Detaches the invalidation handler after the base disposal has run.
            UnsubscribeProxy();
        }

        private void AddFloor(IBOMap map) {
            // to add a floor the map must have floor info
            if (map?.FloorInfo == null) {
                return;
            }

            MapFloorDataItemRow floor = new MapFloorDataItemRow(map.EntityGuid, string.Empty, 0);
            // This map's stored entry for the current area, if it has one.
            MapFloorData floorInfo = map.FloorInfo.ContainsKey(FloorsArea) ? map.FloorInfo[FloorsArea] : null;
            floor.MapName = map.Name;
            // The position is the stored position, or one past the current maximum, or 0 for an
            // empty list, and is then moved to a free slot. With rows at 0, 1 and 2 and no stored
            // entry, the new row gets 3.
            floor.OrderPosition = GetUnusedOrder(floorInfo?.OrderPosition ?? (Floors != null && Floors.Any() ? Floors.Max(f => f.OrderPosition) + 1 : 0));
            floor.AreaId = map.AssociatedArea;
            if (floorInfo != null) {
                floor.Abbreviation = floorInfo.Abbreviation;
                // Maps that already have an entry for this area start checked and keep their
                // stored abbreviation and icon. Other maps get a generated abbreviation and are
                // not checked here.
                floor.IsChecked = true;
                floor.CustomIcon = map.CustomIcon;
            } else {
                floor.Abbreviation = GenerateAbbreviation(map.Name);
            }

            Floors.Add(floor);
        }

        private string GenerateAbbreviation(string name) {
            string abbreviation = string.Empty;
            // Hyphens become spaces and the name is split on whitespace. With two words, their
            // first letters are used ("North-Wing" gives "NW"); with one word, its first two
            // letters are used ("Lobby" gives "LO"). A double space leaves an empty second word,
            // so "A  B" gives only "A", and an empty name gives an empty abbreviation.
            string[] words = name.Replace('-', ' ').Split();
            if (words.Length > 0 && words[0].Any()) {
                if (words.Length > 1 && words[1].Any()) {
                    abbreviation += words[0].ToUpper()[0];
                    abbreviation += words[1].ToUpper()[0];
                } else {
                    abbreviation += words[0].ToUpper()[0];
                    if (words[0].Length > 1) {
                        abbreviation += words[0].ToUpper()[1];
                    }
                }
            }
            return abbreviation;
        }

        /// <summary>
        /// Follows the map to its associated area and returns that area's first hierarchical
        /// parent. Guid.Empty is returned when the map, the area or the IBOSupportMaps entity is
        /// missing.
        /// </summary>
        public Guid GetParentArea() {
            IBOMap map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
            if (map == null) {
                return Guid.Empty;
            }

            Guid associatedArea = map.AssociatedArea;
            if (associatedArea != Guid.Empty) {
                IBOSupportMaps mapSupportEntity = Workspace.Proxy.EntityManager.GetEntity<IBOSupportMaps>(associatedArea);
                if (mapSupportEntity != null) {
                    return mapSupportEntity.HierarchicalParents.FirstOrDefault();
                }
            }

            return Guid.Empty;
        }

        private void Load() {
            // The list is rebuilt from scratch, so earlier unsaved edits are discarded on each
            // reload.
            Floors.Clear();

            // load siblings of current map
            HashSet<Guid> siblingMaps = MapsHelper.GetSiblingFloors(Workspace.Proxy, FloorsArea, m_mapId);
            List<IBOMap> checkedMaps = new List<IBOMap>();
            List<IBOMap> uncheckedMaps = new List<IBOMap>();

            // Prefetching the siblings' Basic and MapPreferences data before the per-map lookups
            // lets the loop read cached entities.
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, siblingMaps, ValidFlags.Basic | ValidFlags.MapPreferences);
            foreach (Guid siblingMap in siblingMaps) {
                IBOMap entity = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(siblingMap);
                if (entity != null) {
                    // Maps are split by whether they already carry an entry for this area.
                    if (entity.FloorInfo != null && entity.FloorInfo.ContainsKey(FloorsArea)) {
                        checkedMaps.Add(entity);
                    } else {
                        uncheckedMaps.Add(entity);
                    }
                }
            }

            // these must be added in this order to match the group moves on change of current map
            checkedMaps.ForEach(AddFloor);

            // clear the checkbox for the only one that is checked if it has been left on because if it is the only map in the list, it is disabled so cannot be unchecked
            if (Floors.Count(f => f.IsChecked) == 1) {
                MapFloorDataItemRow check = Floors.FirstOrDefault(f => f.IsChecked);
                if (check != null)
                    check.IsChecked = false;
            }

            // Unchecked maps are added after the checked ones in natural name order, so each
            // fallback position of max+1 grows in that order. If the checked rows hold 0 and 1,
            // "Floor 2" gets 2 and "Floor 10" gets 3. The descending sort then puts "Floor 10" at
            // the top of the list.
            uncheckedMaps.OrderBy(a => a.Name, new Lantedor.Windows.Data.Comparers.NaturalStringComparer()).ForEach(AddFloor);
            Floors.Sort(f => f.OrderPosition, ListSortDirection.Descending);
        }

        private void Save() {
            // Checked floors are renumbered densely from 0, so any gaps in the displayed positions
            // are not stored.
            int unusedIndex = 0;

            // Both the map ids and their area ids are prefetched before the loop below.
            IEnumerable<Guid> entitiesToPrefetch = Floors.Select(f => f.MapId).Concat(Floors.Select(f => f.AreaId));
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, entitiesToPrefetch, ValidFlags.Basic);
            // Ascending order gives the lowest displayed position stored index 0. With checked
            // rows at 5, 2 and 7, they are stored as 1, 0 and 2.
            foreach (MapFloorDataItemRow floor in Floors.OrderBy(f => f.OrderPosition)) {
                IBOMap map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(floor.MapId);
                if (map != null) {
                    Dictionary<Guid, MapFloorData> info = map.FloorInfo;
                    if (floor.IsChecked) {
                        // A map that was newly checked gets a fresh entry for this area.
                        if (!info.TryGetValue(FloorsArea, out MapFloorData floorData)) {
                            floorData = new MapFloorData();
                            info.Add(FloorsArea, floorData);
                        }

                        floorData.Abbreviation = floor.Abbreviation;
                        floorData.OrderPosition = unusedIndex;
                        unusedIndex++;
                        if (!info.ContainsKey(FloorsArea)) {
                            info.Add(FloorsArea, floorData);
                        }
                    } else {
                        // Unchecking a row removes this area's entry from that map.
                        info.Remove(FloorsArea);
                    }
                    // The modified dictionary is assigned back through the property, which is the
                    // path used to update the entity.
                    map.FloorInfo = info;
                }
            }

            // Runs after all the positions are written, over every listed map, whether checked or
            // not.
            CleanupOrphanFloorInfo();
        }

        private void CleanupOrphanFloorInfo() {
            List<Guid> entitiesToLoad = Floors.Select(f => f.MapId).ToList();
            PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, entitiesToLoad, ValidFlags.Minimal);
            foreach (Guid guid in entitiesToLoad) {
                IBOMap map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(guid);
                if (map != null) {
                    // The entries that MapsHelper.GetOrphanFloorData reports for this map are
                    // removed from its FloorInfo.
                    HashSet<Guid> entriesToRemove = MapsHelper.GetOrphanFloorData(Workspace.Proxy, guid);
                    Dictionary<Guid, MapFloorData> info = map.FloorInfo;
                    info.RemoveAll(entriesToRemove);
                    map.FloorInfo = info;
                }
            }
        }

        private void RefreshWarningTextVisibility() {
            // The warning shows exactly when one row is checked, the same case in which
            // ApplyChanges is disabled.
            m_warningText.Visibility = Floors.Count(f => f.IsChecked) == 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void SwitchFloorOrder(bool up) {
            MapFloorDataItemRow clicked = SelectedFloor;
            // The list is ordered by descending position, so moving up swaps positions with the
            // row at idx-1, which has the higher position. With positions 3, 2 and 1, moving up
            // the row at 2 gives it 3 and gives its neighbour 2, and then the list is re-sorted.
            int idx = Floors.IndexOf(SelectedFloor);
            // Guards the list edges: the first row cannot move up and the last row cannot move
            // down.
            if (((idx > 0) & up) || (!up && idx < Floors.Count - 1)) {
                MapFloorDataItemRow neighbour = Floors[idx + (up ? -1 : 1)];
                int temp = SelectedFloor.OrderPosition;
                SelectedFloor.OrderPosition = neighbour.OrderPosition;
                neighbour.OrderPosition = temp;
                Floors.Sort(f => f.OrderPosition, ListSortDirection.Descending);
            }
            // Reselects the moved row, since the sort may have changed the selection.
            m_floorsListView.SelectedItem = clicked;
        }
    }
}
