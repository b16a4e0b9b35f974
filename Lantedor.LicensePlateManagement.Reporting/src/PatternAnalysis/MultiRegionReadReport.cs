/*
 * Runs one reads query per selected map region and keeps only the reads whose plate appears in the
 * results of every region. Execute builds a query per polygon, each restricted by the shared
 * filter plus a spatial filter for that polygon, and stores its message id in m_cookies with an
 * empty QueryInfo. MergeQueryResult collects the returned tables per message id.
 * OnProxyReportQueryCompleted marks each query done, and once all are done it handles errors and
 * timeouts, intersects the plate sets, deletes rows outside the intersection, merges the rest into
 * Result and disposes the tables. MultiRegionReadsReportResult imports the merged rows one by one,
 * skipping rows the result table rejects.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using AutoVu.Maps;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Reporting.Templates;
using Lantedor.Synergis.Windows.Data.Fields;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    ///     Reports the reads of plates that were seen in every selected region.
    /// </summary>
    [PrivilegeSecurity(new string[] { "{569744F6-2197-41C6-A051-E847BA3E34FB}", "{90F53026-C65A-4622-9153-01BC813EFD7B}" })]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [ReportPageLayout(PageLayout.AnnotationReport)]
    [Report("{5B60869B-0125-4911-9760-DE387647B712}", 10571, "{789E8929-5211-47bc-B834-2F27513D332C}", Images.SmallImage.RectangleSelect, Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.RectangleSelect, 3688, 10572, TechnologyType.AutoVu)]
    public sealed class MultiRegionReadReport : AutoVuReport
    {
        #region Fields


        // One entry per region query of the current run, keyed by the message id returned from
        // BeginReportQuery; Execute clears it, so only the latest run's ids are recognised.
        private readonly Dictionary<int, QueryInfo<AutoVuDataSet.ReadsDataTable>> m_cookies = new Dictionary<int, QueryInfo<AutoVuDataSet.ReadsDataTable>>();


        #endregion

        #region Properties

        protected override bool SupportsImages { get { return false; } }

        #endregion

        #region Methods

        // Called once per region query; only the call that completes the last outstanding query
        // does the intersection and merge.
        protected override void OnProxyReportQueryCompleted(object sender, ReportQueryCompletedEventArgs e)
        {
            // Ignores completions whose message id is not in m_cookies, such as queries from a
            // previous run.
            if (!m_cookies.ContainsKey(e.MessageId))
            {
                return;
            }

            // The arguments are kept so HasError can inspect every query's outcome once all have
            // finished.
            m_cookies[e.MessageId].Completed = true;
            m_cookies[e.MessageId].Arguments = e;

            // Until every QueryInfo has Completed set, results stay buffered in their own tables
            // and nothing reaches Result.
            if (!JobCompleted(m_cookies))
            {
                return;
            }

            // The error reported is the most severe one found across all queries and their
            // sub-results.
            if (HasError(m_cookies.Values, out ReportError reportError, out Severity severity, out bool timedOut, out List<SubReportQueryResult> subReportQueryResult))
            {
                ThrowError(new ReportQueryError(severity, reportError, string.Empty, subReportQueryResult));
            }

            // timedOut is set if any query or sub-result timed out, even when a different error
            // was the one reported above.
            if (timedOut)
            {
                OnTimeout();
            }

            try
            {
                // The plate set is intersected across regions, so a plate missing from any one
                // region drops out entirely.
                var intersection = GetIntersection(m_cookies.Values);

                // Rows are deleted in place in each region's tables before merging, so only reads
                // of plates seen in all regions are passed on.
                PruneData(m_cookies.Values, intersection);

                foreach (AutoVuDataSet.ReadsDataTable reads in m_cookies.Values.SelectMany(c => c.Tables))
                {
                    // Each region contributes its own surviving reads, so a plate seen in three
                    // regions yields reads from all three tables.
                    Result.MergeResult(reads);
                }

                // The tables are disposed only after their rows have been handed to Result.
                DisposeQueries(m_cookies.Values);
            }
            finally
            {
                // OnCompleted is raised in the finally block, so completion is signalled even if
                // intersecting, pruning or merging throws.
                OnCompleted(new ReportCompletedEventArg(e));
            }
        }

        private static void DisposeQueries(IEnumerable<QueryInfo<AutoVuDataSet.ReadsDataTable>> cookies)
        {
            foreach (AutoVuDataSet.ReadsDataTable t in cookies.SelectMany(c => c.Tables))
            {
                t.Dispose();
            }
        }

        // Builds one plate set per query from all of its tables, then intersects them in order.
        // Example: region 1 reads {A, B, C}, region 2 {B, C, D}, region 3 {C, E} gives {C}. The
        // first set becomes the running result.
        private static HashSet<string> GetIntersection(IEnumerable<QueryInfo<AutoVuDataSet.ReadsDataTable>> cookies)
        {
            HashSet<string> intersection = null;
            foreach (QueryInfo<AutoVuDataSet.ReadsDataTable> cookie in cookies)
            {
                var tmp = new HashSet<string>();
                foreach (AutoVuDataSet.ReadsDataTable reads in cookie.Tables)
                {
                    foreach (AutoVuDataSet.ReadsRow read in reads.Rows)
                    {
                        tmp.Add(read.Plate);
                    }
                }

                // The first query's set seeds the intersection; with no queries the method returns
                // null.
                if (intersection == null)
                {
                    intersection = tmp;
                }
                else
                {
                    intersection.IntersectWith(tmp);
                }
            }

            return intersection;
        }

        // Scans every query and keeps the error with the lowest Severity value seen, starting from
        // Severity.Error; a failed query contributes all of its SubResults, while a successful
        // query contributes only the single sub-result that set the error.
        private static bool HasError(IEnumerable<QueryInfo<AutoVuDataSet.ReadsDataTable>> values, out ReportError reportError, out Severity severity, out bool timedOut, out List<SubReportQueryResult> subReportQueryResult)
        {
            reportError = ReportError.None;
            severity = Severity.Error;
            timedOut = false;
            subReportQueryResult = new List<SubReportQueryResult>();
            var hasError = false;

            foreach (QueryInfo<AutoVuDataSet.ReadsDataTable> q in values)
            {
                // A query counts as failed if it reports unsuccessful or carries any error code;
                // only successful queries have their sub-results checked one by one.
                if (!q.Arguments.Successful || q.Arguments.Error != ReportError.None)
                {
                    hasError = true;
                    timedOut = timedOut || q.Arguments.Error == ReportError.TimeoutExpired;
                    // A strictly lower severity replaces the chosen error, so on ties the first
                    // query in dictionary order wins.
                    if (q.Arguments.ErrorSeverity < severity)
                    {
                        reportError = q.Arguments.Error;
                        severity = q.Arguments.ErrorSeverity;
                        subReportQueryResult.Clear();
                        subReportQueryResult.AddRange(q.Arguments.SubResults);
                    }
                }
                else
                {
                    foreach (SubReportQueryResult s in q.Arguments.SubResults)
                    {
                        if (s.Error != ReportError.None)
                        {
                            hasError = true;
                            timedOut = timedOut || s.Error == ReportError.TimeoutExpired;
                            if (s.ErrorSeverity < severity)
                            {
                                reportError = s.Error;
                                severity = s.ErrorSeverity;
                                subReportQueryResult.Clear();
                                subReportQueryResult.Add(s);
                            }
                        }
                    }
                }
            }

            return hasError;
        }

        // True only when every region query has reported completion; this gate makes the merge run
        // once, on the last completion.
        private static bool JobCompleted(Dictionary<int, QueryInfo<AutoVuDataSet.ReadsDataTable>> cookies)
        {
            return cookies.Values.All(v => v.Completed);
        }

        // Walks each table backwards because Delete removes rows in the Added state at once, which
        // would shift the indexes of later rows in a forward loop.
        private static void PruneData(IEnumerable<QueryInfo<AutoVuDataSet.ReadsDataTable>> cookies, ICollection<string> intersection)
        {
            foreach (AutoVuDataSet.ReadsDataTable reads in cookies.SelectMany(c => c.Tables))
            {
                for (int i = reads.Rows.Count - 1; i >= 0; i--)
                {
                    var row = (AutoVuDataSet.ReadsRow)reads.Rows[i];
                    if (!intersection.Contains(row.Plate))
                    {
                        reads.Rows[i].Delete();
                    }
                }

                // AcceptChanges removes the rows marked as deleted, so merged tables hold only
                // surviving rows.
                reads.AcceptChanges();
            }
        }


        // Builds the reads query for one region: the shared filter criteria plus a spatial filter
        // holding just this region's polygon.
        private ReadsReportQuery BuildRegionQuery(MultiRegionReportFilter filter, IPolygon regionPolygon)
        {
            // The query comes from CreateReportQuery, so the result limit and time-zone mode are
            // set there.
            var query = CreateReportQuery() as ReadsReportQuery;

            query.QueryMode = QueryMode;
            query.GetOnlyTotalCount = IsReportCountOnly;
            query.UserToImpersonate = UserToImpersonate;

            if (filter.Patrollers != null)
            {
                // Entities that need expansion are passed as included and excluded lists;
                // otherwise each included entity is looked up and added with its type.
                if (filter.Patrollers.RequiresExpansion)
                {
                    query.SetExpansion(filter.Patrollers.IncludedEntities, filter.Patrollers.ExcludedEntities);
                }
                else
                {
                    foreach (System.Guid entityGuid in filter.Patrollers.IncludedEntities)
                    {
                        IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                        // Entity ids that the entity manager cannot resolve are silently skipped.
                        if (entity != null)
                        {
                            query.AddEntityToQuery(entityGuid, entity.Type);
                        }
                    }
                }
            }

            if (filter.EventTime != null)
            {

                query.TimeRange = FlattenTime(filter.EventTime);
            }

            if (filter.IsProtectedCriterion != null)
            {
                query.FilterManager.AddOrUpdateFilter(ReadFilter.IsProtected, filter.IsProtectedCriterion.Value,
                    ExpressionType.Valid, FieldRangeType.IsEqual);
            }

            if (filter.Plate != null)
            {
                // The plate text is split into several plates on the validator's separators and
                // each one is trimmed; a partial plate criterion switches the match to
                // PartialMatch.
                IEnumerable<string> listVals = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                query.FilterManager.AddOrUpdateFilter(ReadFilter.Plate,
                    new System.Collections.ObjectModel.Collection<string>(listVals.ToList()),
                    ExpressionType.Valid, filter.Plate.IsPartial ? FieldRangeType.PartialMatch : FieldRangeType.IsEqual);
            }

            // No images are requested, in line with SupportsImages being false.
            query.RetrieveImagesOptions = RetrieveImagesOptions.None;

            // This spatial filter is the only criterion that differs between the region queries.
            query.FilterManager.AddOrUpdateFilter(PositionFilter.Spatial, new PolygonCollection { regionPolygon },
ExpressionType.Valid, FieldRangeType.IsEqual);
            return query;
        }



        // Hides the base BuildField to give the imported and event timestamp columns DateTime
        // fields that print through UtcTimeToStringConverter; every other column goes to
        // AutoVuReport.BuildField, and the as-cast yields null when that result is not a Field.
        public new static IField BuildField(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName)
        {
            switch (fieldName)
            {
                case AutoVuDataSetMasterColumns.LprTimestampUtcImported:
                    var editTimeTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);

                    return new Field(fieldName, typeof(DateTime), true, 7639, editTimeTemplate)
                    {
                        PrintValueConverter = new Windows.Data.Converters.UtcTimeToStringConverter(workspace, fieldName)
                    };
                case AutoVuDataSetMasterColumns.EventTimestamp:
                    var eventTimestampDataTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, AutoVuDataSetMasterColumns.EventTimestamp);

                    return new Field(AutoVuDataSetMasterColumns.EventTimestamp, typeof(DateTime), true, 17581, eventTimestampDataTemplate)
                    {
                        PrintValueConverter = new Windows.Data.Converters.UtcTimeToStringConverter(workspace, AutoVuDataSetMasterColumns.EventTimestamp)
                    };
                default:
                    return AutoVuReport.BuildField(workspace, fieldName) as Field;
            }
        }

        // Cancels every outstanding region query of the current run by its message id before the
        // base cancellation.
        public override void Cancel()
        {
            foreach (int cookie in m_cookies.Keys)
            {
                Proxy.ReportManager.CancelQuery(cookie);
            }

            base.Cancel();
        }

        public override IField CreateField(string fieldName)
        {
            // A null from BuildField falls back to the base field creation.
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        public override void Execute()
        {
            // The base Execute runs first; then the previous run's cookies are dropped so stale
            // completions are ignored.
            base.Execute();

            var filter = Filter as MultiRegionReportFilter;

            m_cookies.Clear();

            // Item1 of the converted tuple supplies the polygons; one query is started per
            // polygon.
            foreach (IPolygon polygon in Lantedor.Synergis.Reporting.AutoVu.Helpers.LocationCriteriaExtensions.ConvertMappingPolygonsToAutoVuPolygons(filter.Regions.Regions).Item1)
            {
                // The orientation is applied to a clone of the polygon rather than to the polygon
                // itself.
                var query = BuildRegionQuery(filter, PolygonExtension.EnsureCurveOrientation(polygon.Clone(), true));
                // Each query is registered with an empty, not yet completed QueryInfo, so
                // JobCompleted waits for all of them.
                m_cookies.Add(Proxy.ReportManager.BeginReportQuery(query, Timeout), new QueryInfo<AutoVuDataSet.ReadsDataTable>());
            }
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new MultiRegionReportFilter();
        }

        protected override IQuery CreateReportQuery()
        {
            var filter = Filter as MultiRegionReportFilter;

            // Device time zones are used only when the current user enables them and the filter's
            // event time is absolute.
            var query = new ReadsReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && filter != null && filter.EventTime != null && filter.EventTime.IsAbsolute);

            // Requests one row more than the maximum, for example 500 becomes 501; -1 is passed
            // through unchanged.
            query.MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1;

            return query;
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new MultiRegionReadsReportResult();
        }

        protected override void InsertDefaultCommands()
        {
            base.InsertDefaultCommands();

            // Adds a protect command and an unprotect command, each wired to its own can-execute
            // and executed handlers.
            var cmd = new ReportCommand(this, ImageProvider.GetImageSource(Images.SmallImage.DeferBan), TLanguage.GetString(4591));

            cmd.EvaluateCanExecute += OnCommandProtectCanExecute;
            cmd.Executed += OnCommandProtectExecuted;
            AddCommand(cmd);

            var unProtectDef = new ReportCommand(this, ImageProvider.GetImageSource(Images.SmallImage.DeferBanCancel), TLanguage.GetString(4592));
            unProtectDef.EvaluateCanExecute += OnCommandUnprotectCanExecute;
            unProtectDef.Executed += OnCommandUnprotectExecuted;
            AddCommand(unProtectDef);
        }

        protected override void InsertDefaultFields()
        {
            // The report type is set to reads before the fields are inserted.
            ReportType = MetadataType.Reads;
            InsertField(AutoVuDataSetMasterColumns.LprPlate, true);
            InsertField(AutoVuDataSetMasterColumns.LprPlateState, false);
            InsertField(AutoVuDataSetMasterColumns.Address, true);
            InsertField(AutoVuDataSetMasterColumns.Latitude, false);
            InsertField(AutoVuDataSetMasterColumns.Longitude, false);
            InsertField(AutoVuDataSetMasterColumns.PatrollerName, true);
            InsertField(AutoVuDataSetMasterColumns.LprUnitName, true);
            InsertField(AutoVuDataSetMasterColumns.LprCameraDeviceName, false);
            InsertField(AutoVuDataSetMasterColumns.UserName, true);
            InsertField(AutoVuDataSetMasterColumns.EventTimestamp, true);
            InsertField(IsProtected, false);
            InsertField(AutoVuDataSetMasterColumns.ProtectionExpiration, false);
            InsertMetadataFields();
            InsertField(AutoVuDataSetMasterColumns.PatrollerGuid);
            InsertField(AutoVuDataSetMasterColumns.LprUnitGuid);
            //Add Support for all the custom fieds
            AddCorrespondingCustomFields(EntityType.LprUnit);
            AddCorrespondingCustomFields(EntityType.LprCamera);
            AddCorrespondingCustomFields(EntityType.Area);
            InsertField(LotName, false);
            InsertField(InventoryLocation, false);
            InsertField(AutoVuDataSetMasterColumns.RuleName, true);
            InsertField(AutoVuDataSetMasterColumns.IsManualEntry, true);
            InsertField(PermitCategoryName, false);
            InsertField(AutoVuDataSetMasterColumns.LprTimestampUtcImported, false);
            InsertField(AutoVuDataSetMasterColumns.IsEditedRead, false);
            InsertField(AutoVuDataSetMasterColumns.IsHit, false);

            // Add initial sort.
            Result.SortDescriptions.Add(
                new SortDescription(AutoVuDataSetMasterColumns.LprPlate,
                ListSortDirection.Ascending));
        }

        // Buffers the tables received for a query under its message id instead of merging them,
        // because pruning needs every region's results first; the indexer expects the message id
        // to be a key of m_cookies.
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            var reads = (AutoVuDataSet)e.Result;

            // A result without a Reads table adds nothing for that query.
            if (reads.Reads != null)
            {
                m_cookies[e.MessageId].Tables.Add(reads.Reads);
            }
        }

        // A message id is accepted only if it belongs to the current run's region queries.
        protected override bool VerifyCookie(int cookie)
        {
            return m_cookies.ContainsKey(cookie);
        }


        #endregion
    }

    /// <summary>
    /// Result used by MultiRegionReadReport; it overrides row merging to import rows individually.
    /// </summary>
    public class MultiRegionReadsReportResult : AutoVuFederatedReadsMergeReportResult
    {
        protected override void MergeRows(DataTable dt)
        {
            try
            {
                // The flag stays set for the whole import and is cleared in finally, with the data
                // view invalidated even if importing fails.
                m_isMergingRows = true;
                // Only import distinct read set
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        // A row that breaks a constraint of Data, such as a duplicate key when one
                        // is defined, throws ConstraintException and is skipped, so the copy
                        // already imported is kept.
                        this.Data.ImportRow(row);
                    }
                    catch (ConstraintException)
                    {
                    }
                }
            }
            finally
            {
                m_isMergingRows = false;
                InvalidateDataView();
            }
        }
    }
}
