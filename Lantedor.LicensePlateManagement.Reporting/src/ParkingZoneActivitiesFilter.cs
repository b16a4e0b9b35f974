/*
 * XML-serializable filter for the parking zone activities report. It adds an event time range and
 * a selection of event types to the parking zone and plate criteria it inherits. The event picker
 * is limited to parking zone events through the nested config class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [XmlRoot]
    public class ParkingZoneActivitiesFilter : ParkingZoneReportFilter
    {
        #region Properties

        [XmlElement(IsNullable = false)]
        [ReportFilter(914, true, typeof(DateTimeFilter), 2)]
        public DateTimeCriteria EventTime { get; set; }

        [XmlElement(IsNullable = true)]
        [ReportFilter(841, false, typeof(EventFilter), true, typeof(ParkingZoneEventConfig))]
        public EventTypeCriteria Events { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// EventTime always starts non-null, while Events stays null until it is set; Execute
        /// checks both for null before it uses them.
        /// </summary>
        public ParkingZoneActivitiesFilter()
        {
            EventTime = new DateTimeCriteria();
        }

        #endregion
        #region Inner Class

        /// <summary>
        /// Limits the event filter to events of the parking zone entity type.
        /// </summary>
        internal sealed class ParkingZoneEventConfig : EventFilterConfig
        {
            #region Properties

            /// <summary>
            /// A new one-item list is built on each read.
            /// </summary>
            public override IList<EntityType> EntityTypes => new List<EntityType>
            {
                EntityType.ParkingZone
            };

            #endregion
        }

        #endregion
    }
}
