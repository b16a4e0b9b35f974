/*
 * Map filter that lets the user pick one polygon, from a supplied list, by a numbered label. It
 * draws that polygon and stores it as a WKT string in a StringCriteria. SetParameters numbers the
 * polygons from 1 and builds an auto-suggest editor whose entries are the label followed by the
 * number. When an entry is chosen, the label is stripped to find the polygon. InitializeValue
 * restores a saved polygon from WKT, and the shared GlobalRegionCounter.Count, raised on restore
 * and lowered when a selection is replaced, supplies restored names.
 */
using Lantedor.Mapping.Wkt;
using Lantedor.Platform.Maps.Filters;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Filters.SingleTypedFieldFilter;
using Lantedor.Platform.Windows.Controls.TypedFields;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using Geometry = Lantedor.Mapping.Wkt.Geometry;
    public class SingleRegionFieldFilter : BaseMapFilter
    {
        protected TypedFieldItem CustomFieldFilter;
        
        /// <summary>
        /// Keys are the polygons' 1-based positions written as strings.
        /// </summary>
        private ObservableDictionary<string, Polygon> m_polygons;
        private Polygon m_selectedPolygon;

        protected override Color DefaultColor { get; } = Colors.Blue;
        public string SavedRegionName { get; private set; }

        private void OnSingleRegionFieldFilterValueChanged(object sender, TypedFieldEventArgs e)
        {
            SavedRegionName = (string)e.Value.Value;
            // Removes the label and its following space, so an entry of the label plus " 2" yields
            // key "2".
            var regionNumber = SavedRegionName.Replace(TLanguage.GetString(4548) + " ", "");
            if (m_selectedPolygon is not null)
            {
                // Replacing an existing selection lowers the shared counter.
                GlobalRegionCounter.Count--;
            }
            // Text matching no key gives a default pair whose Value is null, which clears the
            // selection.
            m_selectedPolygon = m_polygons?.FirstOrDefault(x => x.Key == regionNumber).Value;
            RenderPolygons();
        }

        /// <summary>
        /// Sets required parameters for this filter (Region coords list)
        /// </summary>
        public override void SetParameters(params object[] objParams)
        {
            // Null or empty arguments leave the current polygons and editor unchanged.
            if (objParams is null || !objParams.Any())
            {
                return;
            }

            // Only the first argument is read; anything other than a polygon list is ignored.
            if (objParams[0] is IList<Polygon> polygons)
            {
                FillPolygons(polygons);
                InitializeField();
            }
        }

        protected override void BuildFilterPolygon()
        {
            if (m_selectedPolygon is not null)
            {
                // The map label is the selected polygon's key, found by Equals. Without a polygon
                // list, the counter's current value is used instead.
                var regionName = m_polygons is not null ? m_polygons.FirstOrDefault(x => x.Value.Equals(m_selectedPolygon)).Key : GlobalRegionCounter.Count.ToString();
                // Missing coordinates become 0 through GetValueOrDefault.
                var polygonMapObject = BuildPolygon(m_selectedPolygon.ExteriorRing.Points.Select(pt => new System.Windows.Point(pt.X.GetValueOrDefault(), pt.Y.GetValueOrDefault())).ToList(), regionName);
                MapObjects.Add(polygonMapObject);
            }
        }

        protected override void InitializeValue()
        {
            if (Value is StringCriteria criteria)
            {
                // The saved WKT text is parsed back into a geometry and cast to Polygon.
                m_selectedPolygon = (Polygon)Geometry.Deserialize<Lantedor.Mapping.Wkt.Serialization.WktSerializer>(criteria.Value);
                // The counter is raised before the name is built, so with Count 0 the restored
                // region is named the label plus " 1".
                GlobalRegionCounter.Count++;
                RenderPolygons();
                SavedRegionName = $"{TLanguage.GetString(4548)} {GlobalRegionCounter.Count}";
            }
        }

        protected override void OnIsExpandedChanged()
        {
            SetRegionVisibility(IsExpanded);
        }

        protected override void RefreshValue()
        {
            // With no selection, Value becomes null rather than an empty criteria.
            Value = m_selectedPolygon is not null ? new StringCriteria(((Geometry)m_selectedPolygon).SerializeString<Lantedor.Mapping.Wkt.Serialization.WktSerializer>()) : null;
        }

        protected override void ValidateState()
        {
            // The filter is valid exactly when a polygon is selected.
            IsStateValid = m_selectedPolygon is not null;
        }

        private void FillPolygons(IList<Polygon> polygons)
        {
            m_polygons = new ObservableDictionary<string, Polygon>();

            // Three polygons get the keys "1", "2" and "3", in list order.
            var i = 1;
            foreach (var polygon in polygons)
            {
                m_polygons.Add($"{i++}", polygon);
            }
        }

        private void InitializeField()
        {
            // Repeated SetParameters calls replace the earlier editor, so that editor is disposed
            // first.
            CustomFieldFilter?.Dispose();
            
            var regionLabel = TLanguage.GetString(4548);
            // The suggestions use the same label-space-key format that the change handler strips.
            // SavedRegionName preselects an entry, and m_polygons was just filled by FillPolygons.
            CustomFieldFilter = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(Workspace, regionLabel, m_polygons.Select(x => regionLabel + " " + x.Key).ToList(), SavedRegionName, false, true);
            CustomFieldFilter.ValueChanged += OnSingleRegionFieldFilterValueChanged;

            var filter = new SingleTypedFieldFilter(CustomFieldFilter);

            Content = filter;
            // Requests a redraw so the new editor content is shown.
            InvalidateVisual();
        }
    }
}
