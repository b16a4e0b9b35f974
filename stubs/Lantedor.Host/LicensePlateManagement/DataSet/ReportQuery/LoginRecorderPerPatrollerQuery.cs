// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.LoginRecorderPerPatrollerQuery (the query
// of the logons recorded by a patroller).
using System;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class LoginRecorderPerPatrollerQuery : ReportQueryBase
    {
        public LoginRecorderPerPatrollerQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The patroller whose logons are read.</summary>
        public Guid PatrollerId { get; set; }
    }
}
