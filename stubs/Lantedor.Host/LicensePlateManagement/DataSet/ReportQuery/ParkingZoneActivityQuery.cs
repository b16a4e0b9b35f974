// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ParkingZoneActivityQuery (the query of the
// events of parking zones).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ParkingZoneActivityQuery : ReportQueryBase
    {
        public ParkingZoneActivityQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The event types kept; all when empty.</summary>
        public List<EventTypeData> EventsSelected { get; } = new List<EventTypeData>();

        /// <summary>The plates the events are limited to; all when empty.</summary>
        public List<string> Plates { get; } = new List<string>();

        /// <summary>Whether <see cref="Plates"/> are matched partially.</summary>
        public bool PartialMatchPlates { get; set; }

        /// <summary>Which images of the reads the query brings back.</summary>
        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }
    }
}
