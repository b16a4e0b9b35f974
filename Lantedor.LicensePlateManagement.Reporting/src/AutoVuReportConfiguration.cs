namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Implements a IReportConfiguration for the AutoVu reports.
    /// </summary>
    /// <seealso cref="Lantedor.Synergis.Reporting.ProxyReportConfiguration" />
    public class AutoVuReportConfiguration : ProxyReportConfiguration
    {
        /// <summary>
        /// Every AutoVu report built on this configuration lets its stored results be deleted.
        /// </summary>
        public override bool SupportsDelete =>
            true;
    }
}
