using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    /// Report filter for the MultiRegionHitReport
    /// </summary>
    [XmlRoot]
    public class MultiRegionHitReportFilter : MultiRegionReportFilter
    {
        /// <summary>
        /// Gets or sets the is post matched criterion.
        /// </summary>
        /// <value>The is post matched criterion.</value>
        [XmlElement(IsNullable = true)]
        [ReportFilter(13094, false, typeof(IsPostMatchedCriterionFilter))]
        public BooleanCriteria IsPostMatchedCriterion { get; set; }

        /// <summary>
        /// Gets or sets the rules.
        /// </summary>
        /// <value>The rule criterion.</value>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4239, false, typeof(EntityFilter), 1, typeof(Platform.Windows.Controls.EntityBrowserFlatView), EntityType.Rule, EntityType.RuleEngineExtension, EntityType.LicensePlateModule, EntityType.RuleAction, EntityType.RulePath, WarningMode.None)]
        public EntityCriteria Rules { get; set; }
    }
}
