using Lantedor.Diagnostics.Logging;
using Lantedor.Mapping.Wkt;
using Lantedor.Mapping.Wkt.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.Filters
{
    using Geometry = Lantedor.Mapping.Wkt.Geometry;
    /// <summary>
    /// Serializable criteria for the location filter.
    /// </summary>
    [XmlRoot]
    public class LocationCriteria : Criteria
    {
        /// <summary>
        /// Both fields are kept in step: setting either Regions or SerializedRegions rebuilds the
        /// other.
        /// </summary>
        List<Polygon> m_regions;
        string m_serializedRegions;
        static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(LocationCriteria));

        /// <summary>
        /// Is location filter inverted?
        /// </summary>
        [XmlElement]
        public bool IsInverted { get; set; }

        /// <summary>
        /// Regions included in the filter (i.e. what is selected by the user)
        /// </summary>
        [XmlIgnore]
        public IList<Polygon> Regions
        {
            // Until one of them is set, each read returns a new empty list, so items added to it
            // are not kept.
            get { return m_regions ?? new List<Polygon>(); }
            set { SetRegions(value); }
        }

        /// <summary>
        /// Same as <see cref="Regions"/>, but serializes into a format that can be stored in the datastore.
        /// </summary>
        [XmlElement]
        public string SerializedRegions
        {
            get { return m_serializedRegions; }
            set
            {
                m_serializedRegions = value;
                // XML deserialization comes through here, so Regions is rebuilt at once; text that
                // cannot be parsed yields an empty list.
                m_regions = GetRegions();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LocationCriteria() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="value"></param>
        public LocationCriteria(LocationCriteria value)
        {
            IsInverted = value.IsInverted;
            // Goes through the Regions setter, so the WKT is regenerated and the list is copied,
            // while the polygons themselves are shared.
            Regions = value.Regions;
        }

        /// <summary>
        /// Determines the state of the location filter
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // The proxy is not used; without names the summary always shows the region count.
            return new CriteriaSummary(GetSummaryString(null));
        }

        /// <summary>
        /// Creates the summary text for this filter
        /// </summary>
        /// <param name="regionNames">Region names</param>
        /// <returns>The summary text</returns>
        public string GetSummaryString(IEnumerable<string> regionNames)
        {
            var template = TLanguage.GetString(IsInverted ? 16618 : 16619);
            // Region names are shown only when there is exactly one per region; e.g. 3 regions
            // with 2 names falls back to the count text.
            var regionText = (regionNames != null && regionNames.Count() == Regions.Count) ? TLanguage.GetString(4548) + " " + regionNames.StringJoin(", ") : RegionCountToStringConverter.Convert(Regions.Count);

            return string.Format(template, regionText);
        }

        private List<Polygon> GetRegions()
        {
            var regions = new List<Polygon>();

            try
            {
                var geometry = Geometry.Deserialize<WktSerializer>(m_serializedRegions);
                // A multipolygon gives one region per part and a single polygon gives one; any
                // other geometry type gives none.
                if (geometry is MultiPolygon multiPolygon)
                {
                    regions.AddRange(multiPolygon.Geometries);
                }
                else if (geometry is Polygon polygon)
                {
                    regions.Add(polygon);
                }
            }
            catch (Exception ex)
            {
                // Failures are traced and swallowed; the caller always gets a list.
                Logger.TraceInformation(ex, "Unable to deserialize saved region(s).");
            }

            return regions;
        }

        private void SetRegions(IList<Polygon> regions)
        {
            try
            {
                // If building or serializing throws, neither field changes; a null geometry stores
                // null WKT.
                var geometry = Geometry.FromPolygons(regions);

                m_serializedRegions = geometry?.SerializeString<WktSerializer>();
                m_regions = regions?.ToList();
            }
            catch (Exception ex)
            {
                Logger.TraceInformation(ex, "Unable to serialize drawn region(s).");
            }
        }
    }
}
