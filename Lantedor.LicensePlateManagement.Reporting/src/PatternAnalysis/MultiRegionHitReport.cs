/*
 * Runs a hits report over several map regions and keeps only the plates that were seen in every
 * region. Execute converts the filter's regions into polygons and starts one hits query per
 * region. Each cookie returned by the report manager is stored in m_cookies with an empty
 * QueryInfo, and MergeQueryResult files every incoming hits table under its cookie. When
 * OnProxyReportQueryCompleted finds every cookie completed, it aggregates errors and computes the
 * Read1Plate values common to all regions. It then deletes the rows outside that set, merges the
 * surviving tables into the result and disposes them. Cancel and VerifyCookie read the same
 * dictionary, which only Execute clears.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Reporting.Templates;
using Lantedor.Synergis.Windows.Data.Fields;
using HitsDataTable = Lantedor.Sentinel.Common.DataSet.AutoVuDataSet.HitsDataTable;
using HitsRow = Lantedor.Sentinel.Common.DataSet.AutoVuDataSet.HitsRow;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using LargeImage = Lantedor.LicensePlateManagement.Resources.Images.LargeImage;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    /// Class used to implement the Multi Region Hit report.
    /// </summary>
    [Report("{C1B2D115-D665-43F7-95E2-C174AD3DB691}", 10569, "{789E8929-5211-47bc-B834-2F27513D332C}", Images.SmallImage.MultiRegionHit, LargeImage.MultiRegionHit,
        3699, 10570, TechnologyType.PatternAnalysis)]
    [ReportPageLayout(PageLayout.Subreport)]
    [FeatureAvailability(new[] { "64436af5-fefd-42f4-a618-9d6c8c564d99" })]
    [PrivilegeSecurity(new[] { "{C12C52FC-C40A-4A93-A1C2-2E4796971E85}", "{90F53026-C65A-4622-9153-01BC813EFD7B}" })]
    public sealed class MultiRegionHitReport : AutoVuReport
    {
        #region Overriden Properties

        // Images are never requested for this report, and BuildRegionQuery also sets
        // RetrieveImagesOptions to None on every region query.
        protected override bool SupportsImages
        {
            get { return false; }
        }

        #endregion

        #region Overriden Methods

        // Runs once for each finished query. Only the completion that finds all tracked cookies
        // done goes on to error handling, pruning and merging; the earlier ones just record their
        // state.
        protected override void OnProxyReportQueryCompleted(object sender, ReportQueryCompletedEventArgs e)
        {
            //Ignore queries we did not generate
            if (!m_cookies.ContainsKey(e.MessageId)) { return; }

            // The event arguments are kept so that HasError can inspect every query's outcome once
            // all of them have finished.
            m_cookies[e.MessageId].Completed = true;
            m_cookies[e.MessageId].Arguments = e;

            // Returns early while any cookie is still incomplete, so the intersection is computed
            // only after all region results are available.
            if (!JobCompleted(m_cookies))
            {
                return;
            }

            ReportError reportError;
            Severity severity;
            bool isTimeout;
            List<SubReportQueryResult> subReportQueryResult;
            // HasError reports the error with the lowest severity value found across all queries
            // and their sub-results, together with the sub-results that belong to it.
            if (HasError(m_cookies.Values, out reportError, out severity, out isTimeout, out subReportQueryResult))
            {
                ThrowError(new ReportQueryError(severity, reportError, string.Empty, subReportQueryResult));
            }

            // HasError sets isTimeout when any failed query or failed sub-result reported
            // ReportError.Timeout.
            if (isTimeout)
            {
                OnTimeout();
            }

            // OnCompleted sits in the finally block, so listeners are notified even if the
            // intersection, the pruning or the merge throws.
            try
            {
                // Example: region A returns plates {ABC, XYZ} and region B returns {XYZ, DEF}. The
                // intersection is {XYZ}, so PruneData deletes the ABC and DEF rows and only the
                // XYZ hits from both regions remain.
                HashSet<string> intersection = GetIntersection(m_cookies.Values);
                PruneData(m_cookies.Values, intersection);

                foreach (HitsDataTable hitsDataTable in m_cookies.Values.SelectMany(c => c.Tables))
                {
                    // Each region's pruned table is merged separately, so a hit returned by more
                    // than one region is offered to the result once per region.
                    Result.MergeResult(hitsDataTable);
                }
                // The tables are disposed only after all of their rows have been merged into
                // Result.
                DisposeQueries(m_cookies.Values);
            }
            finally
            {
                OnCompleted(new ReportCompletedEventArg(e));
            }
        }


        // Builds the fields specific to this report: three read and import timestamps, the
        // post-match flag and the event timestamp. Each timestamp field uses a date-time template
        // and a UTC-to-string print converter. Any other name is delegated to
        // AutoVuReport.BuildField.
        public static IField BuildField(IWorkspace workspace, string fieldName)
        {
            Field field;

            switch (fieldName)
            {
                // The three timestamp cases have the same shape and differ only in their field
                // name and text resource number.
                case "LprRead1Timestamp":
                    {
                        var datetime1 = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                        field = new Field(fieldName, typeof(DateTime), true, 9414, datetime1)
                        {
                            PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                        };
                    }
                    break;
                case "LprRead2Timestamp":
                    {
                        var datetime1 = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                        field = new Field(fieldName, typeof(DateTime), true, 9415, datetime1)
                        {
                            PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                        };
                    }
                    break;
                case "LprTimestampUtcImported":
                    {
                        var datetime1 = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                        field = new Field(fieldName, typeof(DateTime), true, 7639, datetime1)
                        {
                            PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                        };
                    }
                    break;

                // IsPostMatched is a boolean column that MultiRegionHitsReportResult derives from
                // each hit's ProcessedFlag.
                case "IsPostMatched":
                    field = ReportHelper.BuildBooleanField("IsPostMatched", true, 201338100);
                    break;

                case "EventTimestamp":
                    {
                        var datetime1 = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "EventTimestamp");
                        field = new Field("EventTimestamp", typeof(DateTime), true, 17582, datetime1)
                        {
                            PrintValueConverter = new UtcTimeToStringConverter(workspace, "EventTimestamp")
                        };
                    }
                    break;
                default:
                    // The "as Field" cast yields null when the base builder returns null or
                    // another IField type. CreateField then falls back to base.CreateField.
                    field = AutoVuReport.BuildField(workspace, fieldName) as Field;
                    break;
            }
            return field;
        }

        // Cancels every query this report started, using the cookies recorded by Execute, before
        // running the base cancellation.
        public override void Cancel()
        {
            // clean all existing queries.
            foreach (int queryCookie in m_cookies.Keys)
            { 
                Proxy.ReportManager.CancelQuery(queryCookie);
            }

            base.Cancel();
        }

        public override IField CreateField(string fieldName)
        {
            // The null-coalescing fallback lets the base report supply any field that neither
            // builder produced.
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        // Starts one independent hits query per region. Completion is tracked per cookie, and the
        // results are only combined once every region has answered.
        public override void Execute()
        {
            base.Execute();

            var mrhFilter = Filter as MultiRegionHitReportFilter;

            // Clears the cookies of any previous run, so that JobCompleted and the intersection
            // consider only the queries started here.
            m_cookies.Clear();
            // Only the converted polygon collection (Item1) is used; the rest of the conversion
            // result is ignored.
            var convertResult = mrhFilter.Regions.Regions.ConvertMappingPolygonsToAutoVuPolygons();
            Collection<IPolygon> autoVuRegions = convertResult.Item1;
            // EnsureCurveOrientation is applied to a clone rather than to the converted polygon.
            // Each resulting polygon becomes its own query, whose cookie is paired with a fresh,
            // incomplete QueryInfo.
            autoVuRegions.Select(p => p.Clone().EnsureCurveOrientation(true))
                .Select(regionPolygon => BuildRegionQuery(mrhFilter, regionPolygon))
                .ForEach(hitsQuery => 
                    m_cookies.Add(Proxy.ReportManager.BeginReportQuery(hitsQuery, Timeout), 
                        new QueryInfo<HitsDataTable>()));
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new MultiRegionHitReportFilter();
        }

        // The limit is one above MaximumResultCount, with -1 meaning unlimited, presumably so that
        // exceeding the limit can be detected. BuildRegionQuery keeps it for region queries.
        protected override IQuery CreateReportQuery()
        {
            var mrhFilter = Filter as MultiRegionHitReportFilter;
            // Device time zones are used only when the current user's setting asks for them and
            // the filter has an absolute event time; a missing filter or event time turns them
            // off.
            var query = new HitsReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones 
                && mrhFilter?.EventTime != null && mrhFilter.EventTime.IsAbsolute);
            query.MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1;
            return query;
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new MultiRegionHitsReportResult();
        }

        // Adds protect, unprotect and delete-hit commands after the base commands. Each command
        // has its own can-execute and executed handlers.
        protected override void InsertDefaultCommands()
        {
            base.InsertDefaultCommands();

            // Insert Protect command
            var protectCommand = new ReportCommand(this, Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Images.SmallImage.LockClosedOverlay),
                TLanguage.GetString(4591));

            protectCommand.EvaluateCanExecute += OnCommandProtectCanExecute;
            protectCommand.Executed += OnCommandProtectExecuted;
            AddCommand(protectCommand);

            // Insert Unprotect
            var unprotectCommand = new ReportCommand(this, Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Images.SmallImage.LockOpenOverlay),
                TLanguage.GetString(4592));

            unprotectCommand.EvaluateCanExecute += OnCommandUnprotectCanExecute;
            unprotectCommand.Executed += OnCommandUnprotectExecuted;
            AddCommand(unprotectCommand);

            // Insert DeleteHit command.
            var deleteHitCommand = new ReportCommand(this, Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Images.SmallImage.DeleteDatabaseRecord), TLanguage.GetString(12823));
            
            deleteHitCommand.EvaluateCanExecute += OnCommandDeleteHitCanExecute;
            deleteHitCommand.Executed += OnCommandDeleteHitExecuted;
            AddCommand(deleteHitCommand);
        }

        // Sets up the default columns, the metadata fields and the custom fields for LPR,
        // patroller and unit entities, and sorts the result by PlateRead1 in ascending order.
        protected override void InsertDefaultFields()
        {
            ReportType = MetadataType.Normal;

            InsertField("LprRuleName", true);
            InsertField("LprHitTypeName", true);
            InsertField("LprRejectReason", true);
            InsertField("LprAcceptReason", true);
            InsertField("LprTimestampUtcImported", false);
            InsertField("LprRead1Timestamp", false);
            InsertField("LprRead2Timestamp", false);
            InsertField(InventoryLocation, false);
            InsertField("LprPlate", true);
            InsertField("LprPlateState", false);
            InsertField("Address", true);
            InsertField("Latitude", false);
            InsertField("Longitude", false);
            InsertField("PatrollerName", true);
            InsertField("LprUnitName", true);
            InsertField("LprCameraDeviceName", false);
            InsertField("UserName", true);
            InsertField("EventTimestamp", true);
            InsertField(IsProtected, false);
            InsertField("ProtectionExpiration", false);
            InsertField("IsPostMatched", false);
            InsertMetadataFields();
            InsertField("PatrollerGuid");
            InsertField("LprUnitGuid");
            InsertField("IsEditedRead", false);

            AddCorrespondingCustomFields(EntityType.ALPR);
            AddCorrespondingCustomFields(EntityType.Patroller);
            AddCorrespondingCustomFields(EntityType.IrisRecognitionAutovuUnit);

            Result.SortDescriptions.Add(new SortDescription("PlateRead1", ListSortDirection.Ascending));
        }

        // Appends the Hits table of each partial result to the QueryInfo of the cookie that
        // produced it, so the tables stay grouped by region until pruning. A result with no Hits
        // table is ignored.
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            var result = (AutoVuDataSet)e.Result;

            if (result.Hits != null)
            {
                m_cookies[e.MessageId].Tables.Add(result.Hits);
            }
        }

        #endregion

        #region Runtime Logic

        // Accepts only the cookies of queries started by Execute, so results from other queries
        // are not merged into this report.
        protected override bool VerifyCookie(int cookie)
        {
            return m_cookies.ContainsKey(cookie);
        }

        // Disposes every hits table collected for every cookie.
        private static void DisposeQueries(IEnumerable<QueryInfo<HitsDataTable>> cookies)
        {
            foreach (var hitsDataTable in cookies.SelectMany(c => c.Tables))
            {
                hitsDataTable.Dispose();
            }
        }

        // Seeds the intersection with the first query's set of Read1Plate values and narrows it
        // with each following query. A region that returns no rows makes the intersection empty,
        // so every row is later pruned. With no queries at all, the method returns null.
        private static HashSet<string> GetIntersection(IEnumerable<QueryInfo<HitsDataTable>> cookies)
        {
            HashSet<string> intersection = null;
            foreach (QueryInfo<HitsDataTable> queryInfo in cookies)
            {
                var hashSet = new HashSet<string>();
                foreach (var table in queryInfo.Tables)
                {
                    foreach (var hit in table.Rows.Cast<HitsRow>())
                    {
                        hashSet.Add(hit.Read1Plate);
                    }
                }
                if (intersection == null)
                {
                    intersection = hashSet;
                }
                else
                {
                    intersection.IntersectWith(hashSet);
                }
            }

            return intersection;
        }

        // Scans all query results and reports whether any failed. For a failed query, all of its
        // sub-results are captured; for a successful query, each failing sub-result is checked
        // individually. The strict "<" comparison, which starts from Success, keeps the first
        // error seen at the lowest severity value.
        private static bool HasError(IEnumerable<QueryInfo<HitsDataTable>> values, out ReportError reportError, out Severity severity, out bool timedOut, out List<SubReportQueryResult> subReportQueryResult)
        {
            reportError = ReportError.NoError;
            severity = Severity.Success;
            timedOut = false;
            subReportQueryResult = new List<SubReportQueryResult>();

            bool hasError = false;
            foreach (var reportQueryResult in values)
            {
                // A query counts as failed when it is unsuccessful or carries an error code. Its
                // whole SubResults list replaces any previously captured list when its severity
                // value is lower.
                if (!reportQueryResult.Arguments.Successful || reportQueryResult.Arguments.Error != ReportError.NoError)
                {
                    hasError = true;
                    timedOut |= reportQueryResult.Arguments.Error == ReportError.Timeout;
                    if (reportQueryResult.Arguments.ErrorSeverity < severity)
                    {
                        reportError = reportQueryResult.Arguments.Error;
                        severity = reportQueryResult.Arguments.ErrorSeverity;
                        subReportQueryResult.Clear();
                        subReportQueryResult.AddRange(reportQueryResult.Arguments.SubResults);
                    }
                }
                else
                {
                    // For a successful query, only the failing sub-results matter, and just the
                    // single worst one is kept.
                    foreach (SubReportQueryResult subResult in reportQueryResult.Arguments.SubResults)
                    {
                        if (subResult.Error != ReportError.NoError)
                        {
                            hasError = true;
                            timedOut |= subResult.Error == ReportError.Timeout;
                            if (subResult.ErrorSeverity < severity)
                            {
                                reportError = subResult.Error;
                                severity = subResult.ErrorSeverity;
                                subReportQueryResult.Clear();
                                subReportQueryResult.Add(subResult);
                            }
                        }
                    }   
                }
            }
            return hasError;
        }

        // Returns true only when every cookie is marked Completed; an empty dictionary counts as
        // complete.
        private static bool JobCompleted(Dictionary<int, QueryInfo<HitsDataTable>> cookies)
        {
            foreach (var queryInfo in cookies.Values)
            {
                if (!queryInfo.Completed)
                {
                    return false;
                }
            }
            return true;
        }

        // Removes, in place, every row whose Read1Plate is missing from the intersection.
        private static void PruneData(IEnumerable<QueryInfo<HitsDataTable>> cookies, ICollection<string> intersection)
        {
            foreach (var hitsDataTable in cookies.SelectMany(c => c.Tables))
            {
                // The loop runs from the last row to the first so that rows which Delete detaches
                // from the collection do not shift the indexes still to be visited.
                for (var index = hitsDataTable.Rows.Count - 1; index >= 0; index--)
                {
                    var hit = (HitsRow)hitsDataTable.Rows[index];
                    if (!intersection.Contains(hit.Read1Plate))
                    {
                        hitsDataTable.Rows[index].Delete();
                    }
                }
                // AcceptChanges commits the deletions, so rows that were only marked deleted are
                // removed before the tables are merged.
                hitsDataTable.AcceptChanges();
            }
        }

        // Builds the hits query for one region. Every region query gets the same patroller, time,
        // protection, plate, rule and post-match criteria; only the region polygon filter differs.
        private HitsReportQuery BuildRegionQuery(MultiRegionHitReportFilter filter, IPolygon regionPolygon)
        {
           
            // Going through CreateReportQuery keeps the device-time-zone choice and the result
            // limit of one above MaximumResultCount.
            var query = (HitsReportQuery)CreateReportQuery();
            query.QueryMode = QueryMode;
            query.GetOnlyTotalCount = IsReportCountOnly;

            //Transfer UserToImpersonate
            query.UserToImpersonate = UserToImpersonate;

            if (filter.Patrollers != null)
            {
                // Patroller selections that need expansion are passed as included and excluded
                // sets. Otherwise each included entity is added directly with its type.
                if (filter.Patrollers.RequiresExpansion)
                {
                    query.SetExpansion(filter.Patrollers.IncludedEntities, filter.Patrollers.ExcludedEntities);
                }
                else
                {
                    foreach (var entity in filter.Patrollers.IncludedEntities)
                    {
                        // Entities the entity manager cannot resolve are skipped rather than added
                        // to the query.
                        var rootEntity = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                        if (rootEntity != null)
                        {
                            query.AddEntityToQuery(entity, rootEntity.Type);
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
                query.FilterManager.AddOrUpdateFilter(ReadFilter.Protected, filter.IsProtectedCriterion.Value, ExpressionType.Exactly);
            }

            if (filter.Plate != null)
            {
                // The plate text is split on valid separators and each part is trimmed. A partial
                // plate filter uses left-partial matching; otherwise the plates must match
                // exactly.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate())
                    .Select(p => p.Trim());

                query.FilterManager.AddOrUpdateFilter(ReadFilter.Plate, 
                    new Collection<string>(plates.ToList()),
                    ExpressionType.Exactly, 
                    filter.Plate.IsPartial ? FieldRangeType.LeftPartial : FieldRangeType.Exactly);
            }

            if (filter.Rules != null)
            {
                foreach (var entity in filter.Rules.IncludedEntities)
                {
                    var rootEntity = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                    if (rootEntity != null)
                    {
                        query.AddEntityToQuery(entity, rootEntity.Type);
                    }
                }
            }

            if (filter.IsPostMatchedCriterion != null)
            {
                query.FilterManager.AddOrUpdateFilter(HitFilter.PostMatched, filter.IsPostMatchedCriterion.Value, ExpressionType.Exactly);
            }
            
            query.RetrieveImagesOptions = RetrieveImagesOptions.None;
            
            // add region filter
            query.FilterManager.AddOrUpdateFilter(PositionFilter.IncludesInTheRegion, new PolygonCollection { regionPolygon }, ExpressionType.Exactly);
            
            return query;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public MultiRegionHitReport()
        {
        }

        #endregion

        #region Variables

        // Maps each outstanding query cookie to its completion state, its event arguments and its
        // received hits tables. Execute fills it, MergeQueryResult and OnProxyReportQueryCompleted
        // update it, and Cancel and VerifyCookie read it.
        private readonly Dictionary<int, QueryInfo<HitsDataTable>> m_cookies = new Dictionary<int, QueryInfo<HitsDataTable>>();

        #endregion
    }
}
