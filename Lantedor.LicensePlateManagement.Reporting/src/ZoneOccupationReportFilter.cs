/*
 * Holds the criteria a user picks for the zone occupation report: rovers, a time period and LPR
 * rules, serialized as XML. ZoneOccupationReport.Execute reads all three, passes the two entity
 * lists to AddEntityToQuery and flattens the time period into the query.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Sentinel.Resources;
using EntityType = Lantedor.Synergis.Common.Enumerations.EntityType;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [System.Xml.Serialization.XmlRoot]
    public class ZoneOccupationReportFilter : AutoVuStatsReportFilter
    {
        #region // Constructors

        /// <summary>
        /// The time range starts as a new criteria object, so Execute and CreateReportQuery find a
        /// value before the user edits the period.
        /// </summary>
        public ZoneOccupationReportFilter()
        {
            TimeRange = new DateTimeCriteria();
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is marked as a default filter, and IsNullable false means a null list is left out
        /// of the XML instead of written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = false)]
        [DefaultFilter]
        [ReportFilter((int) TokenCRC.ReportsPatrollers, true, typeof (EntityFilter),
            new object[] { typeof(PatrollerFilterConfig) })]
        /// <summary>
        /// Gets list of user selected rovers to filter on.
        /// </summary>
        /// <remarks>
        /// The list contains members of <see cref="Lantedor.Synergis.Common.Config.Enumerations.EntityType.Patroller" />.
        /// </remarks>
        public EntityCriteria Patrollers { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = false)]
        [ReportFilter((int) TokenCRC.TitleTimePeriod, true, typeof (DateTimeFilter))]
        /// <inheritdoc />
        public DateTimeCriteria TimeRange { get; set; }

        /// <summary>
        /// IsNullable true writes a null rule list as an xsi:nil element. The picker offers rules,
        /// folders and rule groups, with the warning mode set to None.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        [ReportFilter((int) TokenCRC.ReportsLprRules, false, typeof (EntityFilter),
            new object[]
            {
                typeof (EntityBrowserFlatView), EntityType.LprRule, EntityType.Folder, EntityType.LprRuleGroup,
                WarningMode.None
            })]
        /// <summary>
        /// Gets list of LprRules to filter on.
        /// </summary>
        /// <remarks>
        /// The list contains members of <see cref="Lantedor.Synergis.Common.Config.Enumerations.EntityType.LprRule" />.
        /// </remarks>
        public EntityCriteria LprRules { get; set; }

        #endregion
    }
}
