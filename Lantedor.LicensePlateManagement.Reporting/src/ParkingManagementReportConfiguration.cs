/*
 * Report configuration for the parking zone reports; it differs from the base only by reporting
 * that deletion is supported.
 */
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Synergis.Reporting.AutoVu.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    public class ParkingManagementReportConfiguration : ProxyReportConfiguration
    {
        /// <inheritdoc/>
        public override bool SupportsDelete => true;
    }
}
