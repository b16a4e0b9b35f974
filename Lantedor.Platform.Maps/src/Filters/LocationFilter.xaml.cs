/*
 * Lets the user pick map regions and keeps them in a LocationCriteria held in m_criteria, which
 * RefreshValue publishes as the filter's Value. Editing regions through the dialog, toggling
 * IsInverted or calling Revert each change that criteria and then redraw the map: RenderPolygons
 * calls back into BuildFilterPolygon to turn each region into a labelled polygon in MapObjects.
 * Labels come from the shared GlobalRegionCounter, so the counter is lowered by MapObjects.Count
 * before regions are redrawn. IsInitializing keeps the IsInverted change handler from writing back
 * while state is loaded from a saved Value.
 */
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Dialogs;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Windows.Data.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Mapping.Wkt;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Filters
{
    /// <summary>
    /// Interaction logic for LocationFilter.xaml
    /// </summary>
    public partial class LocationFilter
    {
        /// <summary>
        /// Invert dependeny property
        /// </summary>
        public static readonly DependencyProperty IsInvertedProperty = 
            DependencyProperty.Register("IsInverted", typeof(bool), typeof(LocationFilter), new PropertyMetadata(OnPropertyIsInvertedChanged));

        /// <summary>
        /// Can exclude regions dependency property
        /// </summary>
        public static readonly DependencyProperty CanExcludeRegionsProperty =
            DependencyProperty.Register("CanExcludeRegions", typeof(bool), typeof(LocationFilter), new PropertyMetadata(true));

        /// <summary>
        /// Region count dependency property
        /// </summary>
        public static readonly DependencyProperty RegionCountProperty =
            DependencyProperty.Register("RegionCount", typeof(int), typeof(LocationFilter));

        /// <summary>
        /// InitializeValue and Revert replace this with the LocationCriteria taken from Value, so
        /// later edits change that same object; Dispose sets it to null.
        /// </summary>
        LocationCriteria m_criteria = new LocationCriteria();

        /// <summary>
        /// Can exclude regions
        /// </summary>
        public bool CanExcludeRegions
        {
            get => (bool)GetValue(CanExcludeRegionsProperty);
            set => SetValue(CanExcludeRegionsProperty, value);
        }

        /// <summary>
        /// Is filter inverted?
        /// </summary>
        public bool IsInverted
        {
            get => (bool)GetValue(IsInvertedProperty);
            set => SetValue(IsInvertedProperty, value);
        }

        /// <summary>
        /// Is this sub region filter?
        /// </summary>
        public bool IsSubFilter { get; private set; }

        /// <summary>
        /// Count of regions selected
        /// </summary>
        public int RegionCount
        {
            get => (int)GetValue(RegionCountProperty);
            set => SetValue(RegionCountProperty, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LocationFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// IDisposable stuff
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                m_criteria = null;
            }
        }

        private void OnEditLocationClicked(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current WKT text of the criteria; nothing changes unless
            // it returns true.
            using (var selectRegions = new SelectRegionsDlg())
            {
                selectRegions.Owner = Workspace.ActiveMonitor.Window;
                selectRegions.Initialize(Workspace);
                selectRegions.SetPolygons(m_criteria.SerializedRegions);

                var result = selectRegions.ShowDialog();
                
                if (result == true)
                {
                    var regions = selectRegions.Polygons;
                    m_criteria.Regions = regions;
                    RegionCount = regions.Count;
                    // Frees the labels of the polygons drawn now before new ones are numbered;
                    // e.g. counter 5 with 2 polygons here drops to 3, and 3 new regions are then
                    // labelled 4, 5 and 6.
                    GlobalRegionCounter.Count -= MapObjects.Count;
                    // Runs before RenderPolygons, so the summary reads the old polygon labels;
                    // GetSummaryString shows them as names only when their number matches the new
                    // region count, otherwise it shows the count text.
                    RefreshValue();
                    RenderPolygons();
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public override void Reset()
        {
            // Setting IsInverted to false runs OnIsInvertedChanged when the value was true, which
            // writes into the criteria and redraws before base.Reset removes the polygons and
            // clears the list.
            IsInverted = false;
            RegionCount = 0;
            base.Reset();
        }

        /// <summary>
        /// Revert
        /// </summary>
        /// <returns></returns>
        public override bool Revert()
        {
            var filter = Value as LocationCriteria;
            if (filter != null)
            {
                // Swapped first, so the change handler writes the flag into the restored criteria
                // and leaves it in Value; the render below draws it.
                m_criteria = filter;
                // With m_criteria already swapped, the change handler writes this flag into the
                // restored criteria.
                IsInverted = filter.IsInverted;
                RegionCount = filter.Regions.Count;
            }
            else
            {
                // Clear the criteria so any change to the filter is not applied as we cancel out.
                m_criteria.Regions = new List<Polygon>();
                // Set on the criteria, not the dependency property, so no change handler, refresh
                // or render runs here.
                m_criteria.IsInverted = false;
            }
            RenderPolygons();
            return true;
        }


        /// <summary>
        /// Object params
        /// </summary>
        /// <param name="objParams"></param>
        public override void SetParameters(params object[] objParams)
        {
            // The first argument, if a bool, sets CanExcludeRegions and the second, if a bool,
            // sets IsSubFilter; other types or absent arguments leave the defaults of true and
            // false.
            if (objParams == null)
            {
                return;
            }
            
            if (objParams.Length >= 1)
            {
                if (objParams[0] is bool canSetInverted)
                {
                    CanExcludeRegions = canSetInverted;
                }
            }

            if (objParams.Length > 1)
            {
                if (objParams[1] is bool isSubFilter)
                {
                    IsSubFilter = isSubFilter;
                }
            }
        }

        /// <summary>
        /// Add a new polygon to the map render
        /// </summary>
        protected override void BuildFilterPolygon()
        {
            foreach (var region in m_criteria.Regions)
            {
                // Only the exterior ring is drawn; a missing X or Y becomes 0.
                var points = region.ExteriorRing.Points.Select(pt => new Point(pt.X.GetValueOrDefault(), pt.Y.GetValueOrDefault())).ToList();
                // Pre-increment gives each polygon the next number shared by all filters; e.g.
                // with the counter at 2, two regions get labels 3 and 4.
                var polygon = BuildPolygon(points, (++GlobalRegionCounter.Count).ToString());

                // Indicate the current polygon is inverted.
                if (IsInverted)
                {
                    // Inverted regions are drawn red rather than the DefaultColor green.
                    polygon.Background = Colors.Red;
                }

                MapObjects.Add(polygon);
            }
        }

        /// <summary>
        /// Initialize from saved value
        /// </summary>
        protected override void InitializeValue()
        {
            var filter = Value as LocationCriteria;
            if (filter != null)
            {
                try
                {
                    // Blocks OnIsInvertedChanged while the saved flag is copied, so loading does
                    // not refresh or redraw; the finally clears it even if a read throws.
                    IsInitializing = true;
                    m_criteria = filter;
                    IsInverted = m_criteria.IsInverted;
                    RegionCount = m_criteria.Regions.Count;
                }
                finally
                {
                    IsInitializing = false;
                }
            }
            base.InitializeValue();
        }

        /// <summary>
        /// Handles the expand and collapse of the filter.
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            SetRegionVisibility(IsExpanded);
        }

        /// <summary>
        /// Refresh value and polygons
        /// </summary>
        protected override void RefreshValue()
        {
            // Value is given the live criteria object, and base.RefreshValue validates it only
            // when the filter is applied.
            Value = m_criteria;
            base.RefreshValue();
        }

        /// <summary>
        /// Update summary value
        /// </summary>
        protected override void UpdateSummary()
        {
            // The texts are the counter labels given in BuildFilterPolygon; entries that are not
            // MOPolygon or have no text are skipped.
            var regionText = MapObjects?.Where(x => x is MOPolygon p && !string.IsNullOrEmpty(p.Text)).Select(x => x is MOPolygon p ? p.Text : "");
            Summary = IsApplied ? m_criteria.GetSummaryString(regionText) : null;
        }

        /// <summary>
        /// Validate state
        /// </summary>
        protected sealed override void ValidateState()
        {
            base.ValidateState();
            // The filter is valid only when at least some WKT text is stored for the regions.
            IsStateValid = !string.IsNullOrEmpty(m_criteria.SerializedRegions);
        }

        private static void OnPropertyIsInvertedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LocationFilter)?.OnIsInvertedChanged();
        }

        private void OnIsInvertedChanged()
        {
            // Skips changes made while InitializeValue copies saved state.
            if (IsInitializing)
            {
                return;
            }
            m_criteria.IsInverted = IsInverted;
            RefreshValue();
            RenderPolygons();
        }
    }
}
