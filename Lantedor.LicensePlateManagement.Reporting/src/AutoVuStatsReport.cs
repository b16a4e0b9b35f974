/*
 * Base for AutoVu statistics reports, adding a footer field collection for IStatisticsReport and a
 * result-count cap that callers cannot change.
 */
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Threading.Tasks;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Represents the base class for all AutoVu statistics report.
    /// </summary>
    public abstract class AutoVuStatsReport : AutoVuReport, IStatisticsReport
    {
        /// <summary>
        /// Every call returns the same FieldCollection instance, so footer fields added through it
        /// stay on the report.
        /// </summary>
        public IFieldCollection FooterFields => m_footerFields;

        public virtual int MaximumResultCount
        {
            // The cap is fixed at one below int.MaxValue, and the setter discards assigned values,
            // so only an override can change it.
            get => 2147483646;
            set { }
        }

        private readonly FieldCollection m_footerFields = new FieldCollection();
    }
}
