// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ParkingSessionQuery (the query of the
// parking sessions of parking zones).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ParkingSessionQuery : ReportQueryBase
    {
        public ParkingSessionQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The session states kept; all when empty.</summary>
        public List<SessionState> SessionStates { get; } = new List<SessionState>();

        /// <summary>The reasons of the session states kept; all when empty.</summary>
        public List<ParkingSessionEventSubType> StateReasons { get; } = new List<ParkingSessionEventSubType>();

        /// <summary>The moment the sessions were open at, when <see cref="IsSpecificTime"/>; else the time range counts.</summary>
        public DateTime SpecificTime { get; set; }

        public bool IsSpecificTime { get; set; }

        /// <summary>The shortest duration of the sessions kept.</summary>
        public TimeSpan Duration { get; set; }

        /// <summary>The plates the sessions are limited to; all when empty.</summary>
        public List<string> Plates { get; } = new List<string>();

        /// <summary>Whether <see cref="Plates"/> are matched partially.</summary>
        public bool PartialMatchPlates { get; set; }

        /// <summary>Which images of the reads the query brings back.</summary>
        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }
    }
}
