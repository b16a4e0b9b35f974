// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery (the query of the licence-plate hits report).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class HitsReportQuery : ReportQueryBase
    {
        public HitsReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The custom-field conditions of the query.</summary>
        public System.Collections.Generic.List<Lantedor.Sentinel.Common.Interfaces.CustomFields.ICustomFieldRange> CustomFields { get; } = new System.Collections.Generic.List<Lantedor.Sentinel.Common.Interfaces.CustomFields.ICustomFieldRange>();

        /// <summary>The days (recurrences) the time range is cut into; the whole range when null.</summary>
        public System.Collections.Generic.ICollection<Lantedor.DateTimeRange> RecurrenceDates { get; set; }

        /// <summary>Whether only the plates read in every recurrence are kept.</summary>
        public bool FilterCommonPlates { get; set; }

        /// <summary>Whether the query brings back only the count of the rows.</summary>
        public bool GetOnlyTotalCount { get; set; }

        /// <summary>The user whose rights the query runs with (empty: the current user).</summary>
        public System.Guid UserToImpersonate { get; set; }

        /// <summary>Which images of the hits' reads the query brings back.</summary>
        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }
    }
}
