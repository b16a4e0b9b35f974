using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Windows.Data.Criterias;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    [XmlRoot]
    public class RegionCriteria : Criteria
    {
        /// <summary>
        /// Gets the region collection.
        /// </summary>
        [XmlIgnore]
        public PolygonCollection Regions { get; private set; }

        /// <summary>
        /// Gets or sets the serialized region collection.
        /// </summary>
        [XmlElement]
        public string SerializedRegions
        {
            get
            {
                // Yields null when Regions is null, so nothing is written for that element.
                return Regions?.Serialize();
            }
            set
            {
                // Null or empty input is ignored, so the collection keeps whatever polygons it
                // already holds rather than being cleared.
                if (Regions != null && !string.IsNullOrEmpty(value))
                {
                    Regions.Deserialize(value);
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RegionCriteria()
        {
            Regions = new PolygonCollection();
        }

        /// <summary>
        /// Specialized constructor.
        /// </summary>
        public RegionCriteria(RegionCriteria value)
        {
            // Shares the same collection instance, so changes through either criteria are seen by
            // both.
            Regions = value.Regions;
        }

        /// <summary>
        /// Gets a new polygon collection holding oriented copies of the regions.
        /// </summary>
        public PolygonCollection ConvertToPolygonCollection()
        {
            var collection = new PolygonCollection();
            foreach (IPolygon polygon in Regions)
            {
                // Each polygon is cloned before orientation is enforced, so the stored regions are
                // left unchanged.
                collection.Add(polygon.Clone().EnsureCurveOrientation(true));
            }
            return collection;
        }
    }
}
