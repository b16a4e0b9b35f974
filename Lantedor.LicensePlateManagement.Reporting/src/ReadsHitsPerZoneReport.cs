/*
 * Builds and runs the per-zone reads and hits report. Execute copies each criterion of
 * ReadsHitsPerZoneReportFilter into the ReadsHitsStatsPerRuleReportQuery made by
 * CreateReportQuery, then starts the query with BeginReportQuery and keeps the returned Cookie.
 * Result batches arrive through MergeQueryResult, which merges their ReadsHitsStatsPerRule table
 * into the ReadsHitsPerZoneReportResult made by CreateReportResult. InsertDefaultFields sets the
 * visible columns and the footer fields that show totals over those columns.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Windows.Data.Fields;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Platform.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [ReportAttribute(
        "{35225AB3-50AF-45c6-96AD-420F55E1DAAB}",
        4640,
        "{789E8929-5211-47bc-B834-2F27513D332C}",
        Images.SmallImage.AutoVuStatsPerZoneSmall,
        Lantedor.LicensePlateManagement.Resources.Images.LargeImage.AutoVuStatsPerZone,
        3645,
        7056,
        Lantedor.Synergis.Common.Enumerations.TechnologyType.AutoVu)]
    [ReportPageLayout(PageLayout.Landscape)]
    [PrivilegeSecurity("{6214650b-ec4a-44ba-880d-b062516f71a2}")]
    [DrillDown(EntityType.AutoVuZone)]
    [ExportFullReport(false)]
    [FeatureAvailability("CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4")]
    public class ReadsHitsPerZoneReport : AutoVuStatsReport
    {
        public override bool SupportCharts => false;

        public override void Execute()
        {
            base.Execute();
            // Both casts rely on Filter and ReportQuery being the types returned by
            // CreateReportFilter and CreateReportQuery.
            ReadsHitsPerZoneReportFilter reportFilter = Filter as ReadsHitsPerZoneReportFilter;
            ReadsHitsStatsPerRuleReportQuery query = ReportQuery as ReadsHitsStatsPerRuleReportQuery;

            if (reportFilter.Sources != null)
            {
                // With expansion, the included and excluded lists are passed to the query
                // unchanged. Otherwise each included Guid is resolved through the entity manager
                // and added with its entity type, Guids that resolve to no entity are dropped, and
                // excluded entities are not used.
                if (reportFilter.Sources.RequiresExpansion)
                {
                    query.SetExpansion(reportFilter.Sources.IncludedEntities, reportFilter.Sources.ExcludedEntities);
                }
                else
                {
                    foreach (Guid guid in reportFilter.Sources.IncludedEntities)
                    {
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                        if (entity != null)
                        {
                            query.AddEntityToQuery(guid, entity.Type);
                        }
                    }
                }
            }

            if (reportFilter.TimeRange != null)
            {
                query.TimeRange = FlattenTime(reportFilter.TimeRange);
            }

            if (reportFilter.Users != null)
            {
                // Users are added to the same entity list as the sources, without expansion; Guids
                // that resolve to no entity are dropped.
                foreach (Guid guid in reportFilter.Users.IncludedEntities)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    if (entity != null)
                    {
                        query.AddEntityToQuery(guid, entity.Type);
                    }
                }
            }
            
            if (reportFilter.HitTypes != null && reportFilter.HitTypes.ItemsList != null)
            {
                foreach (object item in reportFilter.HitTypes.ItemsList)
                {
                    // Each item is cast to the report's HitType and converted to the contract
                    // HitType; values that the converter maps to null add nothing to the query.
                    Lantedor.LicensePlateManagement.Contracts.Enumerations.HitType? type = HitTypeConverter((Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType)item);
                    if (type != null)
                    {
                        query.HitTypes.Add(type.Value);
                    }
                }
            }
            
            // There is only one possible reject reason, either permit rejects or overtime rejects.
            if (reportFilter.RejectReason != null && reportFilter.RejectReason.ItemsList.Count > 0)
            {
                // The Count check guards the index; any further items are ignored.
                query.RejectReason = (string)reportFilter.RejectReason.ItemsList[0];
            }

            AddEntityToQuery(reportFilter.LprRules, query);

            // Starts the query on the report manager with the report's Timeout and keeps the
            // returned Cookie; result batches are handled by MergeQueryResult.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new ReadsHitsPerZoneReportFilter();
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new ReadsHitsPerZoneReportResult();
        }

        protected override IQuery CreateReportQuery()
        {
            ReadsHitsPerZoneReportFilter reportFilter = Filter as ReadsHitsPerZoneReportFilter;
            // UTC is used only when the current user queries with device time zones and the filter
            // has an absolute time range; a null filter, a null time range or a relative range
            // gives false.
            bool useUtc = Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && reportFilter?.TimeRange != null &&
                          reportFilter.TimeRange.IsAbsolute;

            return new ReadsHitsStatsPerRuleReportQuery(useUtc);
        }

        protected override void InsertDefaultFields()
        {
            // Default columns are inserted in this order: zone name, then the read, hit, enforced,
            // not enforced and rejected hit counts.
            this.InsertField(ZoneName, true);
            this.InsertField(ReadCount, true);
            this.InsertField(HitCount, true);
            this.InsertField(EnforcedHitsCount, true);
            this.InsertField(NotEnforcedHitsCount, true);
            this.InsertField(RejectedHitsCount, true);

            InsertFooterFields();
        }
        /// <summary>
        /// Each footer header is a localized label, a line break, and a second shared localized
        /// string in parentheses. Each footer field is typed double, matching the footer columns
        /// that the result class creates.
        /// </summary>
        private void InsertFooterFields()
        {
            // add footers
            string footerHeaderText = $"{TLanguage.GetString(4666)}\r\n({TLanguage.GetString(4664)})";
            IField destinationFooterField = new Field(FooterTotalReadCount, typeof(double), true, footerHeaderText);
            FooterFields.Add(destinationFooterField);

            // add footers
            footerHeaderText = $"{TLanguage.GetString(4668)}\r\n({TLanguage.GetString(4664)})";
            destinationFooterField = new Field(FooterTotalHitCount, typeof(double), true, footerHeaderText);
            FooterFields.Add(destinationFooterField);

            // add footers
            footerHeaderText = $"{TLanguage.GetString(4605)}\r\n({TLanguage.GetString(4664)})";
            destinationFooterField = new Field(FooterTotalEnforcedHitsCount, typeof(double), true, footerHeaderText);
            FooterFields.Add(destinationFooterField);

            // add footers
            footerHeaderText = $"{TLanguage.GetString(4669)}\r\n({TLanguage.GetString(4664)})";
            destinationFooterField = new Field(FooterTotalNotEnforcedHitsCount, typeof(double), true, footerHeaderText);
            FooterFields.Add(destinationFooterField);

            // add footers
            footerHeaderText = $"{TLanguage.GetString(4670)}\r\n({TLanguage.GetString(4664)})";
            destinationFooterField = new Field(FooterTotalRejectedHitsCount, typeof(double), true, footerHeaderText);
            FooterFields.Add(destinationFooterField);
        }

        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // The direct cast expects every batch to be an AutoVuDataSet.
            AutoVuDataSet resultData = (AutoVuDataSet)e.Result;
            // A batch without the per-rule table adds nothing.
            if (resultData.ReadsHitsStatsPerRule == null)
            {
                return;
            }

            Result.MergeResult(resultData.ReadsHitsStatsPerRule);
            // The batch table is disposed right after its rows are merged into Result.
            resultData.ReadsHitsStatsPerRule.Dispose();
        }
    }
}
