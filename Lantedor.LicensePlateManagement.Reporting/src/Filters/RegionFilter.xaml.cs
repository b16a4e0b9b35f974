using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Wkt;
using Lantedor.Matcher;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Pages;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.MappingEngine;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using IMonitor = Lantedor.Workspace.Monitors.IMonitor;
    using IPage = Lantedor.Workspace.Pages.IPage;
    using ISharedComponent = Lantedor.Workspace.SharedComponents.ISharedComponent;
    /// <summary>
    /// A filter that holds a collection of <see cref="RegionItem"/>.
    /// </summary>
    public partial class RegionFilter : FilterBase
    {
        /// <summary>
        /// The dependency property for the <see cref="IsEditing"/> property.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(RegionFilter), new PropertyMetadata(false, OnPropertyIsEditingChanged));

        /// <summary>
        /// The dependency property for the <see cref="IsMapLoaded"/> property.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty = DependencyProperty.Register("IsMapLoaded", typeof(bool), typeof(RegionFilter), new PropertyMetadata(false));

        /// <summary>
        /// The dependency property for the <see cref="IsUsable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsUsableProperty = DependencyProperty.Register("IsUsable", typeof(bool), typeof(RegionFilter), new PropertyMetadata(false, OnPropertyIsUsableChanged));

        /// <summary>
        /// The dependency property for the <see cref="Regions"/> collection.
        /// </summary>
        public static readonly DependencyPropertyKey RegionsProperty =
            DependencyProperty.RegisterReadOnly("Regions", typeof(ObservableCollection<RegionItem>), typeof(RegionFilter), null);

        /// <summary>
        /// Gets or sets whether a region is being edited.
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the map is loaded.
        /// </summary>
        public bool IsMapLoaded
        {
            get { return (bool)GetValue(IsMapLoadedProperty); }
            set { SetValue(IsMapLoadedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the filter can be used
        /// </summary>
        public bool IsUsable
        {
            get { return (bool)GetValue(IsUsableProperty); }
            set { SetValue(IsUsableProperty, value); }
        }

        /// <summary>
        /// Gets the map engine component.
        /// </summary>
        public ISharedComponent MapEngineComponent => m_mapEngine;

        /// <summary>
        /// Gets whether polygon search is enabled.
        /// </summary>
        /// <remarks>
        /// This is a property because the feature flag will need to be evaluated when the app is up running, not only at the initialization.
        /// </remarks>
        public bool PolygonSearchEnabled => LicensePlateManagementFeatureFlags.ReadsHitsPolygonSearch.Instance.IsPolygonSearchEnabled;

        /// <summary>
        /// Gets the regions' collection.
        /// </summary>
        public ObservableCollection<RegionItem> Regions
        {
            // The value is created once in the constructor and only replaced through the private
            // setter, so bindings to Regions see one collection for the life of the control.
            get { return (ObservableCollection<RegionItem>)GetValue(RegionsProperty.DependencyProperty); }
            private set { SetValue(RegionsProperty, value); }
        }

        /// <summary>
        /// The regions controlled by this filter.
        /// </summary>
        private readonly Dictionary<Guid, IPolygon> m_regions = new Dictionary<Guid, IPolygon>();

        /// <summary>
        /// Are the regions visible or not?
        /// </summary>
        private bool m_areRegionsVisible = true;

        /// <summary>
        /// Flags that we are initializing, and prevents recursive calls.
        /// </summary>
        private bool m_isInitializing;

        /// <summary>
        /// The region criteria associated with this filter.
        /// </summary>
        private RegionCriteria m_criteria = new RegionCriteria();

        /// <summary>
        /// The map engine
        /// </summary>
        private IMappingEngine m_mapEngine;

        /// <summary>
        /// The page this control is part of.
        /// </summary>
        private IPage m_page;

        /// <summary>
        /// Default Ctor
        /// </summary>
        public RegionFilter()
        {
            InitializeComponent();
            // The collection must exist before the handler is attached, and both must happen
            // before any region is added, or m_regions and the criteria would miss the first
            // additions.
            Regions = new ObservableCollection<RegionItem>();
            Regions.CollectionChanged += OnRegions_CollectionChanged;
        }

        /// <summary>
        /// Disposes the regions
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                DataContextChanged -= OnDataContextChanged;
                Regions.CollectionChanged -= OnRegions_CollectionChanged;
                // Clearing the criteria first makes OnRegions_CollectionChanged return early, so
                // any later collection changes during teardown do not raise value changes.
                m_criteria = null;
                UnsubscribeFromReportPage();
                UnsubscribeMapEngineEvents();
                if (m_mapEngine != null)
                {
                    m_mapEngine.ClearSelectedRegions();
                    m_mapEngine = null;
                }

                if (Workspace != null && Workspace.ActiveMonitor != null)
                {
                    Workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
                }
            }
        }

        /// <summary>
        /// Event that is called when the IsEditing property was changed
        /// </summary>
        private static void OnPropertyIsEditingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RegionFilter regionfilter)
            {
                regionfilter.IsEditingChanged();
                // Any change of editing state, on or off, forces the regions back into view.
                regionfilter.SetRegionVisibility(true);
            }
        }

        /// <summary>
        /// Event that is called when the IsUsable property was changed
        /// </summary>
        private static void OnPropertyIsUsableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RegionFilter regionfilter)
            {
                regionfilter.OnIsUsableChanged();
            }
        }

        /// <summary>
        /// On page active changed
        /// </summary>
        private void OnActivePageChanged(object sender, ActivePageChangedEventArgs e)
        {
            if (m_mapEngine != null)
            {
                if (m_page != null && m_page.IsActive)
                {
                    // On activation the engine selection is cleared and every region of this
                    // filter is pushed again, because while the page was inactive they were
                    // removed from the shared engine.
                    m_mapEngine.ClearSelectedRegions();
                    foreach (RegionItem item in Regions)
                    {
                        m_mapEngine.AddRegion(item.ID, item.Region);
                    }
                }
                else
                {
                    // When another page becomes active, only this filter's regions are taken off
                    // the map; the Regions list itself keeps them for the next activation.
                    foreach (RegionItem item in Regions)
                    {
                        m_mapEngine.RemoveRegion(item.ID);
                    }
                }
            }
        }

        /// <summary>
        /// On button display region clicked
        /// </summary>
        private void OnButtonDisplayRegionClicked(object sender, RoutedEventArgs e)
        {
            SwitchRegionVisibility();
        }

        /// <summary>
        /// On button fit into view clicked
        /// </summary>
        private void OnButtonFitIntoViewClicked(object sender, RoutedEventArgs e)
        {
            // Like the import and find handlers, nothing happens without a mapping engine.
            if (m_mapEngine == null)
            {
                return;
            }

            m_mapEngine.OptimizeMap();
            SetRegionVisibility(true);
        }

        /// <summary>
        /// On button import kml clicked
        /// </summary>
        private void OnButtonImportKmlClicked(object sender, RoutedEventArgs e)
        {
            if (m_mapEngine == null)
            {
                return;
            }

            var uWktPolygons = KmlHelper.ExecuteKmlImport();

            if (!uWktPolygons.Any())
            {
                return;
            }

            foreach (var wktPolygon in uWktPolygons)
            {
                // Each imported polygon contributes only its exterior ring; inner rings are not
                // turned into regions.
                var xmlCoordinates = ((LineString)wktPolygon.ExteriorRing).Points.Select(point => new XmlCoordinate(point.X.Value, point.Y.Value));
                CreateRegionFromCoordinates(xmlCoordinates);
            }

            SetRegionVisibility(true);
        }

        /// <summary>
        /// Works with the mapping engine to create a region from the coordinates given.
        /// </summary>
        /// <param name="coordinates"></param>
        private void CreateRegionFromCoordinates(IEnumerable<XmlCoordinate> coordinates)
        {
            var polygon = new Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.Polygon();

            foreach (var xmlCoordinate in coordinates)
            {
                polygon.Add(xmlCoordinate);
            }

            // Names are 1-based positions: with 3 regions listed, the new one is named "4". After
            // a deletion a later name can repeat an existing one.
            polygon.Name = (Regions.Count + 1).ToString();
            // The polygon reaches the criteria through OnRegions_CollectionChanged when the item
            // is added below; only while initialization is in progress is it added here.
            if (m_isInitializing)
            {
                m_criteria.Regions.Add(polygon);
            }
            // The engine is told before the item is listed, so a RegionAdded event raised
            // synchronously finds no entry in m_regions and adds its own item.
            m_mapEngine.AddRegion(polygon.UniqueId, polygon);
            Regions.Add(new RegionItem(polygon.UniqueId, polygon, string.Format(TLanguage.GetString(TLID.RegionFormat), polygon.Name)));
        }

        /// <summary>
        /// On map mode changed
        /// </summary>
        private void OnCanvasModeChanged(object sender, EventArgs e)
        {
            var mappingPage = Workspace.ActiveMonitor.ActivePage as IMappingPage;
            if (mappingPage != null)
            {
                // Only the edit canvas mode makes the filter usable; any other mode sets it to
                // false.
                IsUsable = mappingPage.CanvasMode == CanvasMode.Edit;
            }
        }

        /// <summary>
        /// On command delete executed
        /// </summary>
        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var regionItem = e.Parameter as RegionItem;
            if (regionItem != null && m_mapEngine != null)
            {
                // Only the engine is asked to remove the region; the list item is dropped later by
                // OnMapEngineRegionRemoved when the engine reports the removal.
                m_mapEngine.RemoveRegion(regionItem.ID);
            }
        }

        /// <summary>
        /// On command find executed
        /// </summary>
        private void OnCommandFindExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var regionItem = e.Parameter as RegionItem;
            if (regionItem != null && regionItem.Region != null && m_mapEngine != null)
            {
                var coordinates = new List<Coordinate>();
                foreach (var item in regionItem.Region)
                {
                    coordinates.Add(item);
                }

                m_mapEngine.OptimizeMap(coordinates);
                SetRegionVisibility(true);
            }
        }

        /// <summary>
        /// Called when the <see cref="IsEditing"/> property has changed.
        /// </summary>
        private void IsEditingChanged()
        {
            if (m_mapEngine == null)
            {
                return;
            }

            m_mapEngine.IsEditing = IsEditing;
        }

        /// <summary>
        /// Called when the <see cref="FrameworkElement.DataContext"/> has changed.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Clear selectedRegion when Mapengine changed
            if (e.OldValue is IMonitorContext)
            {
                m_mapEngine?.ClearSelectedRegions();
                UnsubscribeMapEngineEvents();
                m_mapEngine = null;
            }

            if (DataContext != null)
            {
                var context = DataContext as IMonitorContext;
                if (context != null)
                {
                    var mappingEngine = GetMappingEngine(context.Monitor);
                    // When the mapping engine has changed, we need to unsubscribe to the previous one and
                    // re-subscribe for the new one.
                    if (mappingEngine != m_mapEngine)
                    {
                        UnsubscribeMapEngineEvents();
                        m_mapEngine = mappingEngine;
                        SubscribeMapEngineEvents();

                        // Initialize some property if the engine is already present.
                        if (m_mapEngine != null && m_mapEngine.IsCreated)
                        {
                            IsMapLoaded = m_mapEngine.IsMapLoaded;
                            IsUsable = MapEngineComponent.IsInUse;
                            m_mapEngine.IsEditing = IsEditing;
                            SetRegionVisibility(true);
                        }

                        // Runs even when the new engine is null or not yet created.
                        InitializeValue();
                    }

                    // If the map is already loaded no MapLoaded event will come, so the restore
                    // happens here instead.
                    if (mappingEngine != null && mappingEngine.IsMapLoaded)
                    {
                        mappingEngine.ClearSelectedRegions();
                        Restore();
                    }
                }
                else
                {
                    UnsubscribeMapEngineEvents();
                    m_mapEngine = null;
                }
            }
        }

        /// <summary>
        /// Handles key down event.
        /// </summary>
        private void OnRegionFilterKeyDown(object sender, KeyEventArgs e)
        {
            // Escape is consumed only while editing, so it still reaches other handlers otherwise.
            if (e.Key == Key.Escape && IsEditing)
            {
                IsEditing = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when the <see cref="IsUsable"/> has changed.
        /// </summary>
        private void OnIsUsableChanged()
        {
        }

        /// <summary>
        /// On engine available changed
        /// </summary>
        private void OnMapEngineIsInUseChanged(object sender, EventArgs e)
        {
            if (MapEngineComponent != null)
            {
                IsUsable = MapEngineComponent.IsInUse;
            }
        }

        /// <summary>
        /// Called when the map has loaded.
        /// </summary>
        private void OnMapEngineMapLoaded(object sender, EventArgs e)
        {
            IsMapLoaded = true;
            Restore();
        }

        /// <summary>
        /// Called when a region is added.
        /// </summary>
        private void OnMapEngineRegionAdded(object sender, RegionsEventArgs e)
        {
            var hasRegionChanged = false;

            foreach (var newRegion in e.Regions)
            {
                if (newRegion == null)
                {
                    continue;
                }

                if (newRegion.UniqueId == Guid.Empty)
                {
                    // A region without an id stops processing of the whole batch, including later
                    // regions, and leaves IsEditing unchanged.
                    return;
                }

                // m_page is set in Initialize; this handler assumes Initialize ran with a non-null
                // workspace.
                if (!m_page.IsActive)
                {
                    return;
                }

                // If region list does not have the new region, then add it to the list.
                if (!m_regions.ContainsKey(newRegion.UniqueId))
                {
                    var regionItem = new RegionItem(newRegion.UniqueId, newRegion, string.Format(TLanguage.GetString(TLID.RegionFormat), newRegion.Name));
                    Regions.Add(regionItem);
                    hasRegionChanged = true;
                }
            }

            if (hasRegionChanged)
            {
                SetRegionVisibility(true);
            }

            // Any add notification ends editing, even when every region was already known.
            IsEditing = false;
        }

        /// <summary>
        /// Called when a region has changed.
        /// </summary>
        private void OnMapEngineRegionModified(object sender, RegionsEventArgs e)
        {
            if (!m_page.IsActive)
            {
                return;
            }
            foreach(var region in e.Regions)
            {
                if (region != null && region.UniqueId != Guid.Empty && m_regions.ContainsKey(region.UniqueId))
                {
                    UpdateRegion(region.UniqueId, region);
                    // Editing is set per updated region and then always cleared after the loop, so
                    // observers see a true then false pulse for each change.
                    IsEditing = true;
                }
            }

            IsEditing = false;
        }

        /// <summary>
        /// On region removed
        /// </summary>
        private void OnMapEngineRegionRemoved(object sender, RegionsEventArgs e)
        {
            if (!m_page.IsActive)
            {
                return;
            }
            foreach (var newRegion in e.Regions)
            {

                // The first unknown id stops the loop, so remaining regions in the same event are
                // not removed from the list.
                if (!m_regions.ContainsKey(newRegion.UniqueId))
                {
                    // The selected region has already been removed from the list.
                    IsEditing = false;
                    return;
                }

                // Remove the regionItem of the removed region.
                if (Regions != null && Regions.Count > 0)
                {
                    // Single throws if no item or more than one item has this id; m_regions
                    // containing the id implies exactly one item.
                    var regionItem = Regions.Single(item => item.ID == newRegion.UniqueId);
                    if (regionItem != null)
                    {
                        Regions.Remove(regionItem);
                    }
                }
            }
        }

        /// <summary>
        /// On region SelectionChange event
        /// </summary>
        private void OnRegionListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Guid selectedRegionID = Guid.Empty;
            RegionItem regionItem = regionListview.SelectedItem as RegionItem;
            if (regionItem != null)
            {
                selectedRegionID = regionItem.ID;
            }

            // An empty selection sends Guid.Empty to the engine.
            m_mapEngine.SelectRegion(selectedRegionID);
            SetRegionVisibility(true);
        }

        /// <summary>
        /// Called when the regions collection has changed.
        /// </summary>
        private void OnRegions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_criteria == null)
            {
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (RegionItem item in e.NewItems)
                {
                    // Dictionary.Add throws on a duplicate id, so the same region must never be
                    // listed twice.
                    m_regions.Add(item.ID, item.Region);
                    // During initialization the regions come from the criteria itself, so only the
                    // id map is updated and no value change is raised.
                    if (!m_isInitializing)
                    {
                        m_criteria.Regions.Add(item.Region);
                        OnValueChanged();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (RegionItem item in e.OldItems)
                {
                    m_regions.Remove(item.ID);
                    if (!m_isInitializing)
                    {
                        m_criteria.Regions.Remove(item.Region);
                        OnValueChanged();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                m_regions.Clear();
                if (!m_isInitializing)
                {
                    m_criteria.Regions.Clear();
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// On switching to map mode.
        /// </summary>
        private void OnSwitchToMapModeClick(object sender, RoutedEventArgs e)
        {
            SwitchToMapMode();
        }

        /// <summary>
        /// Initializes the filter.
        /// </summary>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            if (workspace == null)
            {
                return;
            }

            DataContextChanged += OnDataContextChanged;
            m_page = workspace.ActiveMonitor.ActivePage;
            workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;
            SubscribeToReportPage();
        }

        /// <summary>
        /// Resets the filter.
        /// </summary>
        public override void Reset()
        {
            // Clear raises a Reset action, which empties m_regions and, outside initialization,
            // the criteria.
            Regions.Clear();
        }

        /// <summary>
        /// Adjust region's visibility.
        /// </summary>
        public void SetRegionVisibility(bool isVisible)
        {
            m_areRegionsVisible = isVisible;
            if (m_areRegionsVisible)
            {
                m_mapEngine.ShowRegions();
            }
            else
            {
                m_mapEngine.HideRegions();
            }
        }

        /// <summary>
        /// switch region's visibility.
        /// </summary>
        public void SwitchRegionVisibility()
        {
            m_areRegionsVisible = !m_areRegionsVisible;
            if (m_areRegionsVisible)
            {
                m_mapEngine.ShowRegions();
            }
            else
            {
                m_mapEngine.HideRegions();
            }

        }

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected override void InitializeValue()
        {
            if (Value is RegionCriteria)
            {
                // The criteria is replaced only when Value holds a RegionCriteria; otherwise the
                // existing one stays.
                m_criteria = (RegionCriteria)this.Value;
                InternalInitialize();
            }

            ValidateState();
            if (ctl.IsMandatory)
            {
                // A mandatory filter switches the page to edit mode as soon as its value is
                // initialized.
                SwitchToMapMode();
            }
        }

        /// <summary>
        /// Reloads the filter with the latest data.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // The stored criteria is written back as Value before deciding whether to show or
            // clear the regions.
            Value = m_criteria;
            if (IsApplied)
            {
                this.InternalInitialize();
            }
            else
            {
                InternalClearRegions();
            }
        }
        
        /// <summary>
        /// Updates the filter summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            var summary = m_criteria.GetSummary(Proxy);
            Summary = IsApplied && summary != null ? summary.ToString() : TLanguage.GetString(TLID.Any);
        }

        /// <summary>
        /// Validates the state of the filter.
        /// </summary>
        protected sealed override void ValidateState()
        {
            base.ValidateState();

            // The filter is valid only with at least one region listed.
            IsStateValid = Regions.Count > 0;
        }

        /// <summary>
        /// Get an available mapping engine to control.
        /// </summary>
        private static IMappingEngine GetMappingEngine(IMonitor monitor)
        {
            ReadOnlyCollection<Lantedor.Workspace.SharedComponents.ISharedComponent> components = monitor.SharedComponents[SharedComponents.MappingEngine];
            List<IMappingEngine> items = new List<IMappingEngine>();

            foreach (Lantedor.Workspace.SharedComponents.ISharedComponent component in components)
            {
                // Components that are not IMappingEngine become null entries, and the comparison
                // below would then throw.
                items.Add(component as IMappingEngine);
            }

            // Sort the items based on priority value
            items.Sort((first, second) => first.Priority.CompareTo(second.Priority));
            // Highest priority wins; with equal priorities the order of the sort decides. Returns
            // null when there are no components.
            return items.LastOrDefault();
        }

        /// <summary>
        /// Clear the region hold by this filter
        /// </summary>
        private void InternalClearRegions()
        {
            // The flag keeps removals triggered by the engine from touching the criteria while the
            // map is cleared.
            m_isInitializing = true;

            // Keys are copied first because removal events may change m_regions during the loop.
            foreach (var regionId in m_regions.Keys.ToList())
            {
                m_mapEngine.RemoveRegion(regionId);
            }

            IsEditing = false;
            m_isInitializing = false;
        }

        /// <summary>
        /// Gets a <see cref="MapControl"/> if available from an <see cref="IMappingEngine"/>.
        /// </summary>
        /// <param name="engine">The map engine.</param>
        /// <returns>The map control.</returns>
        private static MapControl GetMapControl(IMappingEngine engine)
        {
            var concreteEngine = engine as MappingEngineBase;
            if (concreteEngine != null)
            {
                return concreteEngine.Map;
            }

            // We try a protected member for backward compatibility.
            var mapControlField = engine.GetType().GetField("m_map", System.Reflection.BindingFlags.GetField |
                                                                            System.Reflection.BindingFlags.NonPublic |
                                                                            System.Reflection.BindingFlags.Instance);
            if (mapControlField != null)
            {
                return mapControlField.GetValue(engine) as MapControl;
            }

            // Otherwise, we don't have the capability to get a MapControl.
            return null;
        }

        /// <summary>
        /// Restore state of the control.
        /// </summary>
        private void Restore()
        {
            // Order matters: the engine drawings are removed and the list is emptied before
            // regions are rebuilt from the criteria.
            InternalClearRegions();
            m_isInitializing = true;
            Reset();
            m_isInitializing = false;

            // An inactive page or an unapplied filter leaves the map and list empty.
            if (!m_page.IsActive)
            {
                return;
            }
            if (!IsApplied)
            {
                return;
            }

            InternalInitialize();
            // The remembered visibility is reapplied rather than forcing regions visible.
            SetRegionVisibility(m_areRegionsVisible);
        }

        /// <summary>
        /// Subscribes to MapEngine events.
        /// </summary>
        private void SubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                m_mapEngine.MapLoaded += OnMapEngineMapLoaded;
                m_mapEngine.RegionAdded += OnMapEngineRegionAdded;
                // Region selection events are treated as modifications of the region.
                m_mapEngine.RegionSelected += OnMapEngineRegionModified;
                m_mapEngine.RegionRemoved += OnMapEngineRegionRemoved;
            }

            if (MapEngineComponent != null)
            {
                MapEngineComponent.IsInUseChanged += OnMapEngineIsInUseChanged;
            }
        }

        /// <summary>
        /// Subscribe to report page
        /// </summary>
        private void SubscribeToReportPage()
        {
            // Only the page active at this moment is subscribed; unsubscribing uses whatever page
            // is active then.
            var mappingPage = Workspace.ActiveMonitor.ActivePage as IMappingPage;
            if (mappingPage != null)
            {
                mappingPage.CanvasModeChanged += OnCanvasModeChanged;
            }
        }

        /// <summary>
        /// Switch to map mode
        /// </summary>
        private void SwitchToMapMode()
        {
            IMappingPage page = Workspace.ActiveMonitor.ActivePage as IMappingPage;
            if (page != null)
            {
                page.CanvasMode = CanvasMode.Edit;
            }
        }

        /// <summary>
        /// Unsubscribe from report page
        /// </summary>
        private void UnsubscribeFromReportPage()
        {
            var mappingPage = Workspace.ActiveMonitor.ActivePage as IMappingPage;
            if (mappingPage != null)
            {
                mappingPage.CanvasModeChanged -= OnCanvasModeChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from MapEngine events.
        /// </summary>
        private void UnsubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                m_mapEngine.MapLoaded -= OnMapEngineMapLoaded;
                m_mapEngine.RegionAdded -= OnMapEngineRegionAdded;
                m_mapEngine.RegionSelected -= OnMapEngineRegionModified;
                m_mapEngine.RegionRemoved -= OnMapEngineRegionRemoved;
            }

            if (MapEngineComponent != null)
            {
                MapEngineComponent.IsInUseChanged -= OnMapEngineIsInUseChanged;
            }
        }

        /// <summary>
        /// Updates a region.
        /// </summary>
        private void UpdateRegion(Guid regionGuid, IPolygon region)
        {
            var oldRegion = m_regions[regionGuid];
            // IndexOf relies on the old polygon still being the same instance in the criteria; -1
            // leaves the criteria untouched.
            var oldRegionIndex = m_criteria.Regions.IndexOf(oldRegion);
            m_regions[regionGuid] = region;
            if (oldRegionIndex != -1)
            {
                m_criteria.Regions[oldRegionIndex] = region;
            }

            // Throws if the id is not listed exactly once in Regions.
            var oldRegionItem = Regions.Single(item => item.ID == regionGuid);
            oldRegionItem.Region = region;
        }
    }
}
