/*
 * Builds and runs a report of license plate reads, and can draw those reads on a map for printing.
 * Execute turns the report filter into a ReadsReportQuery, adds warnings about offline units and
 * errors for units below a minimum version, then starts the query through the proxy and keeps the
 * returned cookie. Helper methods read license plate management settings from the system
 * configuration to turn metadata and vehicle type, color and make criteria into query filters. For
 * printing, CreateMapControl builds the map, and CreateMap places one visual per result row and
 * renders it to an image. A ManualResetEvent, shared by the map methods, lets the printer wait for
 * the map: reset it, subscribe, then wait until OnMapReady signals or the timeout ends.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using AutoVu.Maps;
using Lantedor.Collections.Generic;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Common;
using Lantedor.Platform.Reporting;
using Lantedor.Mapping.Controls;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Windows.Controls;

#nullable enable
namespace Lantedor.Synergis.Reporting.AutoVu
{
    [PrivilegeSecurity("{9bf029f4-5402-45be-b283-9fc5cd5da7cb}")]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [ReportPageLayout(PageLayout.Portrait)]
    [ExportFullReport(true)]
    [DrillDown(EntityType.PatrollerConfiguration)]
    [DrillDown(EntityType.Entity)]
    [DrillDown(EntityType.MapResource, 4)]
    [Report("{D3C3DC0B-7766-4491-A7E4-0AC66EBE0392}", 4446, "{789E8929-5211-47bc-B834-2F27513D332C}", Images.SmallImage, Images.LargeImage, 3690, 7050, TechnologyType.SibylMix)]
    public class LprReadsReport
        : AutoVuFederatedReadsMergeReport, IPrintReportSupportsMap, IReportSupportsPartialPrint
    {
        #region Member variables
        /// <summary>
        /// Starts signaled, so WaitForMapReadyEvent returns at once until ResetMapReadyEvent clears
        /// it; only OnMapReady sets it again.
        /// </summary>
        private readonly ManualResetEvent m_mapReadyEvent = new ManualResetEvent(true);
        #endregion

        #region public Properties

        /// The map control which is initialized by the CreateMapControl call.
        /// May be null within the print preview if it has been called.
        public MapControl? MapControl { get; set; }

        /// Specifies whether the current user can see the map inside this report.
        public bool CanCreateMap => Lantedor.Platform.Common.LicensePlateManagementFeatureFlags.IncludeMapAndExportPartialLprReport.Instance.IsIncludeMapAndExportPartialLprReportEnabled;

        /// <summary>
        /// Identifier of the activity.
        /// </summary>
        public string IdColumnName => "LprReadId";

        /// <summary>
        /// Indicates if the print report contains a Map
        /// </summary>
        public override bool SupportMap => CanCreateMap;

        #endregion

        #region Filter

        /// <summary>
        /// Dispose if the control if needed
        /// </summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // MapControl stays null when CreateMapControl never ran, and it is only released on a
            // disposing call, not from a finalizer path.
            if (isDisposing && MapControl != null)
            {
                // The map's content is cleared before the control itself is disposed.
                MapControl.Clear();
                MapControl.Dispose();
            }
            base.Dispose(isDisposing);
        }
        
        /// <summary>
        /// Execute the report.
        /// </summary>
        public override async void Execute()
        {
            // The base runs first; Filter and ReportQuery come from CreateReportFilter and
            // CreateReportQuery below, which produce these two types.
            base.Execute();

            LprReadsReportFilter filter = Filter as LprReadsReportFilter;
            var query = ReportQuery as ReadsReportQuery;

            // Because Execute is async void, its caller gets control back here if this await does
            // not finish synchronously; every later step, including BeginReportQuery, runs
            // afterwards.
            await AddUnitOfflineMessage(filter);

            // Cleared before the new query so no count from an earlier run remains.
            TotalCount = null;

            if (filter.Patrollers != null)
            {
                // When expansion is needed, both the included and excluded sets go to the query;
                // otherwise only included GUIDs are used, each resolved on its own.
                if (filter.Patrollers.RequiresExpansion)
                {
                    query.SetExpansion(filter.Patrollers.IncludedEntities, filter.Patrollers.ExcludedEntities);
                }
                else
                {
                    foreach (var patrollerGuid in filter.Patrollers.IncludedEntities)
                    {
                        // GUIDs the entity manager cannot resolve are skipped without any error,
                        // and the same holds for rules and users below.
                        IBOEntity patroller = Proxy.EntityManager.GetEntity<IBOEntity>(patrollerGuid);
                        if (patroller != null)
                        {
                            query.AddEntityToQuery(patrollerGuid, patroller.Type);
                        }
                    }
                }
            }

            if (filter.EventTime != null)
            {
                //Flatten the time first
                query.TimeRange = this.FlattenTime(filter.EventTime);
            }

            if (filter.Rules != null)
            {
                foreach (var ruleGuid in filter.Rules.IncludedEntities)
                {
                    IBOEntity rule = Proxy.EntityManager.GetEntity<IBOEntity>(ruleGuid);
                    if (rule != null)
                    {
                        query.AddEntityToQuery(ruleGuid, rule.Type);
                    }
                }
            }

            if (filter.Users != null)
            {
                foreach (var userGuid in filter.Users.IncludedEntities)
                {
                    IBOEntity user = Proxy.EntityManager.GetEntity<IBOEntity>(userGuid);
                    if (user != null)
                    {
                        query.AddEntityToQuery(userGuid, user.Type);
                    }
                }
            }

            if (filter.CustomFields != null)
            {
                // Custom field filter values are appended to the query as they are.
                query.CustomFields.AddRange(filter.CustomFields.FilterValues);
            }

            if (filter.Plate != null)
            {
                // The approximate plate text is split on the separators the validator accepts and
                // each piece is trimmed, so text holding two plates with a valid separator between
                // them yields two entries.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                // The plates are combined with OR; a partial plate is matched with Similar, a full
                // one with Equal.
                query.FilterManager.AddOrUpdateFilter(ReadFilter.LicensePlate, new Collection<string>(plates.ToList()), ExpressionType.OR, filter.Plate.IsPartial ? FieldRangeType.Similar : FieldRangeType.Equal, false, Guid.Empty);
            }

            if (filter.Regions != null && filter.Regions.Regions.Count > 0)
            {
                // All returns true on an empty list, so regions are appended when there are no
                // enhanced criteria at all or when no criterion or child carries that name.
                if (filter.EnhancedCriterias == null || filter.EnhancedCriterias.All((x) => x.Name != "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9" && x.Children.All((y) => y.Name != "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9")))
                {
                    //We only append the single 'RegionQuery' criteria if there's no regions specified in the enhanced search
                    LocationCriteriaExtensions.AppendLocationFilter(query.FilterManager.Filters, filter.Regions);
                }
            }

            if (filter.ImportedEventTime != null)
            {
                // The import time range is flattened the same way as the event time and added as a
                // single Equal filter.
                query.FilterManager.AddOrUpdateFilter(ReadFilter.ImportedEventTime, this.FlattenTime(filter.ImportedEventTime), ExpressionType.OR, FieldRangeType.Equal, false, Guid.Empty);
            }

            // Adds vehicle type, color and make filters; failures inside are logged and do not
            // stop the report.
            AddPromotedSearchFilterAnnotationFieldToQuery(filter, query);

            if (filter.Metadata is not null)
            {
                // This call is not inside a try, so a missing system configuration throws from
                // here.
                var licensePlateManagementSettings = GetLicensePlateManagementSettings();
                if (ConfigSettingsContainsMetadatas(licensePlateManagementSettings))
                {
                    // The null-forgiving operators rely on ConfigSettingsContainsMetadatas having
                    // checked both values just above.
                    var metadatas = licensePlateManagementSettings.ReportSettings!.MetadataValues!;
                    foreach (var item in filter.Metadata.Values)
                    {
                        // Entries with an empty value add no filter.
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            var foundMetadata = metadatas.Find(m => m.FieldName == item.Key);
                            // A configured entry with a non-empty custom field GUID is filtered by
                            // that GUID; an entry with no match, or with an empty GUID, is
                            // filtered by its key as metadata.
                            if (foundMetadata != null && foundMetadata.CustomFieldGuid != Guid.Empty)
                            {
                                // we might be in the scenario where the deleted custom field has a valid guid of id Guid.Empty, we want to exclude
                                query.FilterManager.AddOrUpdateFilter(ReadFilter.CustomField, new KeyValuePair<Guid, string>(foundMetadata.CustomFieldGuid, item.Value));
                            }
                            else
                            {                                
                                // The value is converted to comma-separated form before it is
                                // added as a metadata filter.
                                var value = StringFormatter.ConvertToCommaSeparatedValues(item.Value);
                                query.FilterManager.AddOrUpdateFilter(ReadFilter.Metadata, new KeyValuePair<string, string>(item.Key, value));
                            }                            
                        }
                    }
                }
            }

            // A null criterion leaves hits unconstrained; only a set value adds the flag filter,
            // and the protected flag below follows the same rule.
            if (filter.IsHitCriterion != null)
            {
                query.FilterManager.AddOrUpdateFilter(ReadFilter.HitFlag, filter.IsHitCriterion.Value);
            }

            if (filter.IsProtectedCriterion != null)
            {
                query.FilterManager.AddOrUpdateFilter(ReadFilter.HotListNotificationFlag, filter.IsProtectedCriterion.Value);
            }

            if (filter.RecurrenceDates != null)
            {
                // Uses query.TimeRange, which is only set above when an event time exists, so this
                // step must stay after the time filter.
                query.RecurrenceDates = filter.RecurrenceDates.ComputeRecurrenceDates(query.TimeRange);
                query.FilterCommonPlates = filter.RecurrenceDates.FilterCommonPlates;

                List<Guid> selectedPatrollerGuids = filter.Patrollers.IncludedEntities;
                List<Guid> excludedPatrollerGuids = filter.Patrollers.ExcludedEntities;
                EntityTypeCollection entityTypeCollection = new EntityTypeCollection { { EntityType.PatrollerConfiguration } };
                // Adds an error, not an exception, when selected patrollers are below the minimum
                // version for this feature; collected errors are raised at ThrowErrorsIfAny.
                AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(selectedPatrollerGuids, excludedPatrollerGuids, entityTypeCollection, FeatureVersions.AdvancedTimestampReadsReportMinimumVersion, string.Format(TLanguage.GetString(17390), TLanguage.GetString(201338231)));
            }

            if (filter.EnhancedCriterias != null && filter.EnhancedCriterias.Any())
            {
                foreach (EnhancedCriteria enhancedCriteria in filter.EnhancedCriterias)
                {
                    // Each criterion may convert to several filters. If a parent converts to A and
                    // B and its two children convert to C and D, E, then A gets the children C, D,
                    // E, and A and B are added at the top level.
                    var queryFilters = enhancedCriteria.ConvertToReportQueryFilters(Proxy);
                    if (queryFilters != null && queryFilters.Any())
                    {
                        var firstParent = queryFilters[0];
                        if (enhancedCriteria.Children != null && enhancedCriteria.Children.Any())
                        {
                            // Replaces any children the first filter already had.
                            firstParent.Children = new List<IReportQueryFilter>();
                            foreach (EnhancedCriteria child in enhancedCriteria.Children)
                            {
                                firstParent.Children.AddRange(child.ConvertToReportQueryFilters(Proxy));
                            }
                        }

                        query.FilterManager.Filters.AddRange(queryFilters);
                    }
                }

                var selectedPatrollerGuids = filter.Patrollers.IncludedEntities;
                var excludedPatrollerGuids = filter.Patrollers.ExcludedEntities;
                var entityTypeCollection = new EntityTypeCollection
                {
                    { EntityType.PatrollerConfiguration }
                };
                // Same version check as for recurrence, against the minimum version for enhanced
                // search.
                AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(selectedPatrollerGuids, excludedPatrollerGuids, entityTypeCollection, FeatureVersions.EnhancedReportSearchMinimumVersion, string.Format(TLanguage.GetString(17390), TLanguage.GetString(17235)));
            }

            // If this throws, BeginReportQuery below is never reached and no query starts.
            ThrowErrorsIfAny();

            // Reads are fetched without their images.
            query.RetrieveImagesOptions = RetrieveImagesOptions.DoNotRetrieveImages;

            // The cookie identifies the running query; Timeout comes from the base report.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        async Task AddUnitOfflineMessage(LprReadsReportFilter filter)
        {
            var licensePlateManagementSettings = GetLicensePlateManagementSettings();
            // Only runs when settings exist and DisplayOfflineUnits is true; a null ReportSettings
            // counts as off.
            if (licensePlateManagementSettings?.ReportSettings?.DisplayOfflineUnits == true)
            {
                string? message = await GetOfflineUnitsMessage(filter);
                if (!string.IsNullOrWhiteSpace(message))
                {
                    // The heading is followed by " \n" and names joined with "\n", so four offline
                    // units give four newlines (more than 3) and take the summary path, while
                    // three units give three and stay inline if the text is under 150 characters.
                    if (message!.Length >= 150 || message.Count(c => c.Equals('\n')) > 3)
                    {
                        // The full message goes in a sub-result marked as a partial report
                        // warning, while the top-level error carries only the shortened text.
                        List<SubReportQueryResult> results=new List<SubReportQueryResult>()
                        {new SubReportQueryResult(Guid.Empty)
                        {Successful=true,HasReceivedResult=true,Error=ReportError.PartialReport,
                            ErrorSeverity=Severity.WARNING,ErrorDetail=message}};
                        // At most the first 150 characters are kept, then " ..." is added; a
                        // message picked for its newlines while under 150 characters keeps all its
                        // text and still gets the suffix.
                        AppendError(new ReportQueryError(Severity.WARNING,ReportError.NoError,
                            message.Substring(0,Math.Min(message.Length,150))+" ...",results));
                    }
                    else
                    {
                        AppendError(new ReportQueryError(Severity.WARNING, ReportError.NoError, message, new List<SubReportQueryResult>()));
                    }
                }
            }
        }

        bool ConfigSettingsContainsMetadatas(SystemConfigurationXml? xml)
        {
            // False when the settings, their ReportSettings or their MetadataValues are null.
            return xml?.ReportSettings?.MetadataValues != null;
        }

        SystemConfigurationXml? GetLicensePlateManagementSettings()
        {
            // Throws when the proxy has no system configuration; otherwise the helper's result may
            // still be null, which callers handle with null checks.
            var config = Proxy.EntityManager.SystemConfiguration;
            if (config != null)
            {
                return LicensePlateManagementHelper.GetLicensePlateManagementSettings(config);
            }
            throw new Exception("No license plate management settings could be founds. A problem contacting proxy or deserializing problem could have happened");
        }

        List<Guid> GetOfflineUnitGuids(HealthStatisticDataSet? dataSet)
        {
            var offlineUnitsGuids = new List<Guid>();
            if (dataSet != null)
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Any availability below 1.0 counts as offline, so 0.95 is offline and
                        // exactly 1.0 is not. The cell must hold a boxed float, or the unboxing
                        // cast throws.
                        if ((float)row["Availability"] < 1.0f)
                        {
                            offlineUnitsGuids.Add((Guid)row["SourceEntityGuid"]);
                        }
                    }
                }
            }

            // A unit with rows in several tables or time slices is listed once.
            return offlineUnitsGuids.Distinct().ToList();
        }

        async Task<string?> GetOfflineUnitsMessage(LprReadsReportFilter filter)
        {
            // With the feature flag off, no health query runs and the empty string is returned,
            // which AddUnitOfflineMessage then ignores.
            if (Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags.LprUnitNotificationOfOfflineStatus.Instance
                .IsLprUnitNotificationOfOfflineStatusEnabled)
            {
                var healthStatsHelper = new HealthStatisticsReportQueryHelper(Proxy);
                // Health statistics are queried for the units and time range in LprUnitAndTime,
                // expanded to patroller configurations.
                var dataSet = await healthStatsHelper.ExecuteReportQueryWithUnitTypeExpansion(
                    filter.LprUnitAndTime.LprUnitCriteria, filter.LprUnitAndTime.DateTimeCriteria,
                    EntityType.PatrollerConfiguration);

                var offlineUnitsGuids = GetOfflineUnitGuids(dataSet);

                if (offlineUnitsGuids.Count > 0)
                {
                    var unitNamesList = GetUnitNames(offlineUnitsGuids);
                    string unitNamesString = string.Join("\n", unitNamesList);

                    // A localized heading, then one unit name per line.
                    return TLanguage.GetString(201338216) + " \n" + unitNamesString;
                }
            }

            return "";
        }

        List<string> GetUnitNames(List<Guid> unitGuids)
        {
            List<string> unitNames = new List<string>();

            foreach (var unitGuid in unitGuids)
            {
                // GUIDs that do not resolve to an LPR unit are left out, so the list may hold
                // fewer names than GUIDs.
                var unit = Proxy.EntityManager.GetEntity<IBOLprUnit>(unitGuid);
                if (unit != null)
                {
                    unitNames.Add(unit.Name);
                }
            }

            return unitNames;
        }

        void IncludeSearchFilterToAnnotationFieldSearch(ReadsReportQuery query, LprReadsReportFilter filter, string annotationFieldName)
        {
            // Callers only pass a name after checking that the matching filter is non-null, which
            // the null-forgiving operators rely on; any other name throws NotSupportedException.
            string value = annotationFieldName switch
            {
                VehicleType => StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleType!.Types),
                VehicleColor => StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleColor!.Colors),
                VehicleMake => StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleMake!.Makers),
                _ => throw new NotSupportedException("Trying to insert a non-valid search attribute to the " +
                                                     "metadata annotation field search for ReadsReportQuery")
            };

            // The selected values are sent as one comma-separated metadata filter keyed by the
            // field name.
            query.FilterManager.AddOrUpdateFilter(ReadFilter.Metadata, new KeyValuePair<string, string>(annotationFieldName, value));
        }

        bool IsFieldNameIncludedInMetadatasAnnotations(SystemConfigurationXml systemConfiguration, string annotationFieldName)
        {
            // Expects ReportSettings and MetadataValues to be non-null, which the caller checks
            // first.
            var metadataList = systemConfiguration.ReportSettings!.MetadataValues!;
            // Names are compared with ==, so the match is ordinal and case-sensitive.
            return metadataList.FirstOrDefault(m => m.FieldName == annotationFieldName) != null;
        }

        private void AddPromotedSearchFilterAnnotationFieldToQuery(LprReadsReportFilter filter,
            ReadsReportQuery query)
        {
            try
            {
                var licensePlateManagementSettings = GetLicensePlateManagementSettings();
                if (ConfigSettingsContainsMetadatas(licensePlateManagementSettings))
                {
                    // Each attribute is added only when the user set it and the configured
                    // metadata lists a field with that exact name.
                    if (filter.VehicleType != null && IsFieldNameIncludedInMetadatasAnnotations(licensePlateManagementSettings, VehicleType))
                    {
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleType);
                    }

                    if (filter.VehicleColor != null && IsFieldNameIncludedInMetadatasAnnotations(licensePlateManagementSettings, VehicleColor))
                    {
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleColor);
                    }

                    if (filter.VehicleMake != null && IsFieldNameIncludedInMetadatasAnnotations(licensePlateManagementSettings, VehicleMake))
                    {
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleMake);
                    }
                }
                else
                {
                    Logger.TraceWarning("Could not fetch the list of MetaData from the license plate management " +
                                        "config settings. This will prevent the annotation field filters to not " +
                                        "be included in the reads reports");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the report still runs without these
                // attribute filters.
                Logger.TraceWarning(ex,"Something wrong happened when trying to include annotation field search " +
                                "filter to the reads report query");
            }
        }

        /// <inheritdoc/>
        protected override ReportFilterBase CreateReportFilter()
        {
            return new LprReadsReportFilter();
        }

        /// <inheritdoc/>
        protected override IQuery CreateReportQuery()
        {
            var filter = Filter as LprReadsReportFilter;
            // Device time zones are used only when the user's option is on and the event time
            // range is absolute.
            return new ReadsReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && filter != null && filter.EventTime != null && filter.EventTime.IsAbsolute)
            {
                MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1
            };
        }


        #endregion

        #region Map

        /// <inheritdoc cref="IPrintReportSupportsMap"/>
        public ImageSource? CreateMap(object o)
        {
            // Returning null leaves the map out of the print.
            if (MapControl == null || !MapControl.IsMapControlInitialized)
            {
                Logger.TraceWarning("Map control is not initialized. The map will not be included in the print report.");
                return null;
            }

            // Shown before the data check, so each return after this point closes it.
            WaitWindow.Instance.Show(() => new EmoWaitingDlg(TLanguage.GetString(4441)));

            // The wait dialog opened above is closed on this early return too.
            if (o is not DataTable table || table.Rows.Count == 0)
            {
                Logger.TraceWarning("Could not create map. Data table is empty.");
                WaitWindow.Instance.CloseDialog();
                return null;
            }

            // Removes visuals from an earlier call so a repeat print does not pile them up.
            MapControl.Clear();

            List<Lantedor.Geometry.Coordinate> coordinates = new List<Lantedor.Geometry.Coordinate>();
            List<LprMapVisual> visuals = new List<LprMapVisual>();

            foreach (DataRow row in table.Rows)
            {
                // Rows without a PlateRead in PlateRead1 add neither a visual nor a coordinate.
                if (row["PlateRead1"] is PlateRead read)
                {
                    var visual = new LprMapVisual();

                    visual.Initialize(Workspace, EventType.LicensePlateReadFixed, read, Guid.Empty);
                    visual.Location = new Lantedor.Geometry.Coordinate(Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));

                    coordinates.Add(visual.Location);
                    visuals.Add(visual);
                }
            }

            // The view is fitted around all read coordinates with a buffer of 10 before the
            // visuals are added.
            AutoVuReportHelper.OptimizeMapWithBuffer(this, MapControl, coordinates, 10);

            foreach (var visual in visuals)
            {
                MapControl.AddAndRenderVisual(visual);
            }

            // The ready handler is detached before the map is drawn.
            MapControl.MapEngine.Ready -= OnMapReady;
            WaitWindow.Instance.CloseDialog();
            // Renders the current map into the image the print report uses.
            return MapControl.DrawToImage();
        }

        /// <inheritdoc cref="IPrintReportSupportsMap"/>
        public UserControl CreateMapControl()
        {
            // Each call makes a new control and replaces the reference used by CreateMap and
            // Dispose.
            MapControl = new MapControl();
            MapControl.Initialize(Workspace);
            // The reads layer is always visible and marked printable, under
            // LprMapVisual.ReadsLayerId.
            MapControl.LayersManager.AddLayer(new MapVisualsLayer() { VisibilityMode = Lantedor.Mapping.Interface.Layers.LayerVisibilityMode.Always, IsPrintable = true}, LprMapVisual.ReadsLayerId, "Reads");
            return MapControl;
        }

        /// <summary>
        /// This resets the map ready event to make sure we wait for the map control to be loaded before trying to print.
        /// </summary>
        public void ResetMapReadyEvent()
        {
            // After this, WaitForMapReadyEvent blocks until OnMapReady runs or the timeout ends.
            m_mapReadyEvent.Reset();
        }

        public void SubscribeMapReadyEvent()
        {
            // Needs CreateMapControl to have run first, as the null-forgiving operator assumes;
            // the unsubscribe method below needs it too.
            MapControl!.MapEngine.Ready += OnMapReady;
        }
        public void UnsubscribeMapReadyEvent()
        {
            MapControl!.MapEngine.Ready -= OnMapReady;
        }

        /// <summary>
        /// Sets the map ready event when the map has been loaded.
        /// </summary>
        public void OnMapReady(object o, EventArgs e)
        {
            // Releases any thread blocked in WaitForMapReadyEvent.
            m_mapReadyEvent.Set();
        }

        /// <summary>
        /// Waits for the map ready event, at most the given number of milliseconds.
        /// </summary>
        public void WaitForMapReadyEvent(int milliseconds)
        {
            // The result of WaitOne is ignored, so after a timeout the caller goes on just as if
            // the map were ready.
            m_mapReadyEvent.WaitOne(milliseconds);
        }
        #endregion
    }
}
