using System;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria for the duplicate plate filter
    /// </summary>
    [XmlRoot]
    public class DuplicatePlateCriteria : Criteria
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DuplicatePlateCriteria()
        {
            // Defaults: distance 120 in unit type 1, within one hour of travel.
            Distance = 120;
            DistanceMeasurementUnitType = 1;
            TravelTime = TimeSpan.FromHours(1);
        }

        /// <summary>
        /// Gets/Sets the distance.
        /// </summary>
        [XmlAttribute]
        public int Distance { get; set; }

        [XmlAttribute("MeasurementUnitType")]
        public int DistanceMeasurementUnitType { get; set; }

        /// <summary>
        /// TimeSpan has no XML attribute form, so it is stored as an xs:duration string; an empty
        /// value reads back as zero.
        /// </summary>
        [XmlAttribute("TravelTime")]
        public string SerializedTravelTime
        {
            get { return XmlConvert.ToString(TravelTime); }
            set { TravelTime = String.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value); }
        }

        /// <summary>
        /// Gets/Sets the travel time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan TravelTime { get; set; }
    }
}
