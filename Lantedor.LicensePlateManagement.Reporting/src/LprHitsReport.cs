using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Controls;
using Lantedor.Platform.Common;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Reporting.Templates;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    using HitType = Lantedor.LicensePlateManagement.Contracts.Enumerations.HitType;
    using HitUserAction = Lantedor.LicensePlateManagement.Contracts.Enumerations.HitUserAction;
    /// <summary>
    /// Report that lists LPR hits.
    /// </summary>
    [Lantedor.Synergis.Common.Enumerations.PrivilegeSecurity("{b046c1a8-2bea-4bb1-8502-b24b324815b2}")]
    [Report("{B85FD1F1-80F4-4b75-9490-158D6C1B0E6B}", 4445, "{789E8929-5211-47bc-B834-2F27513D332C}", (Lantedor.Sentinel.Common.Enumerations.Images.SmallImage)485, (Lantedor.LicensePlateManagement.Resources.Images.LargeImage)13, 3700, 7049, TechnologyType.LPR)]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [DrillDown(EntityType.LprCamera)]
    [DrillDown(EntityType.LprRule)]
    [DrillDown(EntityType.Vehicle, 4)]
    [ExportFullReport(true)]
    public class LprHitsReport : AutoVuReport, Platform.Interfaces.Reporting.IPrintReportSupportsMap, Platform.Interfaces.Reporting.IReportSupportsPartialPrint
    {
        /// <summary>
        /// Log element
        /// </summary>
        protected static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(LprHitsReport));

        #region Public Properties

        public bool CanCreateMap => Lantedor.Platform.Common.LicensePlateManagementFeatureFlags.IncludeMapAndExportPartialLprReport.Instance.IsIncludeMapAndExportPartialLprReportEnabled;

        /// <summary>
        /// Gets a value indicating whether the report is capable of displaying a statistics page.
        /// So far only AutoVu data can be shown as statistics.
        /// </summary>
        public override bool CanShowStatisticsReport
        {
            get { return true; }
        }

        /// <FriendlyName>LPR Hit ID</FriendlyName>
        public string IdColumnName => "LprHitId";

        /// <summary>
        /// Gets or sets the map control.
        /// </summary>
        /// <value>The map control.</value>
        public Lantedor.Platform.Windows.Controls.Maps.MapControl MapControl { get; set; }

        /// <summary>
        /// Gets the map ready event.
        /// We use an event to wait until the map control is ready before we can proceed with generating the map image.
        /// There is no pertinent way to check at the beginning of the process if the map is ready or not, that is why we need to subscribe to the event MapControl.MapEngine.Ready
        /// </summary>
        private ManualResetEvent MapReadyEvent { get; } = new(true);

        /// <summary>
        /// Gets a value indicating whether the report contains any data to be printed on a map.
        /// </summary>
        public override bool SupportMap
        {
            get
            {
                // A map is offered whenever the feature flag is on, even when the result has no
                // rows. CreateMap then returns null.
                return CanCreateMap;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports images.
        /// </summary>
        protected override bool SupportsImages => true;

        #endregion

        #region Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing">
        /// A <see cref="T:System.Boolean"/> indicating if the object is disposing or if it is being finalized.
        /// </param>
        protected override void Dispose(bool isDisposing)
        {
            // MapControl is created only by CreateMapControl. If it was never called, there is
            // nothing to dispose.
            if (isDisposing && MapControl != null)
            {
                MapControl.Clear();
                MapControl.Dispose();
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Called when map rendering is done.
        /// Used to synchronize the full print report generation process
        /// </summary>
        /// <param name="o">Sender.</param>
        /// <param name="e">Event args.</param>
        public void OnMapReady(object o, EventArgs e)
        {
            MapReadyEvent.Set();
        }

        /// <summary>
        /// Builds a field.
        /// </summary>
        /// <param name="workspace">The workspace used to build the field.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>A field if it exists, <c>null</c> otherwise.</returns>
        public static IField BuildField(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName)
        {
            switch (fieldName)
            {
                case "LprRead1Timestamp":
                    DataTemplate read1TimestampTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                    return new Field(fieldName, typeof(DateTime), true, 9414, read1TimestampTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                    };
                case "LprRead2Timestamp":
                    DataTemplate read2TimestampTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                    return new Field(fieldName, typeof(DateTime), true, 9415, read2TimestampTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                    };
                case "LprTimestampUtcImported":
                    DataTemplate importedEventTimestampTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, fieldName);
                    return new Field(fieldName, typeof(DateTime), true, 7639, importedEventTimestampTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, fieldName)
                    };
                case "IsPostMatched":
                    // The resource id is written in hex, while the other fields above use decimal
                    // ids.
                    return ReportHelper.BuildBooleanField("IsPostMatched", true, 0xC002CF4);
                case "EventTimestamp":
                    var eventTimestampTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "EventTimestamp");
                    return new Field("EventTimestamp", typeof(DateTime), true, 17582, eventTimestampTemplate)
                    {
                        PrintValueConverter = new UtcTimeToStringConverter(workspace, "EventTimestamp")
                    };
                default:
                    // The field is cast to Field, so a base field of another IField type becomes
                    // null. CreateField then falls back to base.CreateField.
                    return AutoVuReport.BuildField(workspace, fieldName) as Field;
            }
        }

        /// <summary>
        /// Creates a field.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>A field if it exists, <c>null</c> otherwise.</returns>
        public override IField CreateField(string fieldName)
        {
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        /// <summary>
        /// Create the map based on the given data.
        /// </summary>
        /// <param name="o">Object representing the data the map should be created with. The data is usually a list of values.</param>
        /// <returns>
        /// A map image if supported and <c>null</c> otherwise.
        /// </returns>
        public ImageSource CreateMap(object o)
        {
            // A missing or uninitialized map control returns null before the wait dialog is shown.
            if (MapControl == null || !MapControl.IsMapControlInitialized)
            {
                s_logger.TraceWarning($"Map control is not initialized. The map will not be included in the print report.");
                return null;
            }

            // The wait dialog stays open until CloseDialog further down.
            WaitWindow.Instance.Show(() => new Lantedor.Windows.Controls.EmoWaitingDlg(TLanguage.GetString(4441)));

            // We update the map only if we need to show reads on a map
            DataTable dataTable = o as DataTable;
            // A table that is null or empty returns null, so the print runs without a map.
            // MapControl.Clear is not called on this path, so any earlier visuals stay on the
            // control.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                s_logger.TraceWarning($"Could not create map. Data table is empty.");
                WaitWindow.Instance.CloseDialog();
                return null;
            }
            // Visuals from an earlier print are cleared so that each image shows only this table's
            // hits.
            MapControl.Clear();
            List<Coordinate> coordinates = new();
            List<global::AutoVu.Maps.LprMapVisual> mapVisuals = new();
            foreach (DataRow row in dataTable.Rows)
            {
                // Rows without a PlateRead1 get no visual and no coordinate, so they do not affect
                // how the map is fitted.
                Synergis.Common.Interfaces.AutoVu.PlateRead read = row["PlateRead1"] as Synergis.Common.Interfaces.AutoVu.PlateRead;
                // When post matching the hit data will contain Reads reportsearch data and the plateRead1 is not set.
                if (read != null)
                {
                    var lprVisual = new global::AutoVu.Maps.LprMapVisual();
                    lprVisual.Initialize(Workspace, EventType.PlateRead, read, Guid.Empty);
                    lprVisual.Location = new Coordinate(Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));
                    coordinates.Add(lprVisual.Location);
                    mapVisuals.Add(lprVisual);
                }
            }

            // The map is fitted to the collected coordinates before any visual is added, so the
            // visuals render against the final view. If no row had a PlateRead1, the coordinate
            // list is empty.
            AutoVuReportHelper.OptimizeMapWithBuffer(this, MapControl, coordinates, 10);

            // Add the visual only after optimizing the map so the visual renders properly.
            foreach (global::AutoVu.Maps.LprMapVisual mapObject in mapVisuals)
            {
                MapControl.AddAndRenderVisual(mapObject);
            }
            // This removes the Ready handler that SubscribeMapReadyEvent added, so the image is
            // drawn without MapReadyEvent being signalled again. The early returns above leave the
            // handler attached.
            MapControl.MapEngine.Ready -= OnMapReady;
            WaitWindow.Instance.CloseDialog();

            // The wait dialog is already closed here. The early return for an empty table above
            // does not close it.
            return MapControl.DrawToImage();
        }

        public UserControl CreateMapControl()
        {
            MapControl = new Lantedor.Platform.Windows.Controls.Maps.MapControl();
            MapControl.Initialize(Workspace);
            // Hits are drawn on their own layer that is always visible and printable, so they show
            // up in the image from DrawToImage.
            MapControl.LayersManager.AddLayer(new MapVisualsLayer
            {
                VisibilityMode = LayerVisibilityMode.AlwaysVisible,
                IsPrintable = true
            }, global::AutoVu.Maps.LprMapVisual.HitsLayerId, "Hits");

            return MapControl;
        }

        /// <summary>
        /// Executes the report
        /// </summary>
        public override void Execute()
        {
            base.Execute();

            var lprHitsReportFilter = (LprHitsReportFilter)Filter;
            var hitsReportQuery = (Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery)ReportQuery;
            // The total is cleared before each run so that a count from an earlier execution is
            // not carried over.
            TotalCount = null;

            // Entities
            if (lprHitsReportFilter.Patrollers != null)
            {
                // When expansion is required, the query receives the included and excluded sets as
                // they are. Otherwise each camera is added one by one, and GUIDs with no matching
                // entity are skipped.
                if (lprHitsReportFilter.Patrollers.RequiresExpansion)
                {
                    hitsReportQuery.SetExpansion(lprHitsReportFilter.Patrollers.IncludedEntities, lprHitsReportFilter.Patrollers.ExcludedEntities);
                }
                else
                {
                    foreach (var cameraGuid in lprHitsReportFilter.Patrollers.IncludedEntities)
                    {
                        var patrollerEntity = Proxy.EntityManager.GetEntity<Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(cameraGuid);
                        if (patrollerEntity != null)
                        {
                            hitsReportQuery.AddEntityToQuery(cameraGuid, patrollerEntity.Type);
                        }
                    }
                }
            }

            if (lprHitsReportFilter.Rules != null)
            {
                foreach (var ruleGuid in lprHitsReportFilter.Rules.IncludedEntities)
                {
                    var ruleEntity = Proxy.EntityManager.GetEntity<Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(ruleGuid);
                    if (ruleEntity != null)
                    {
                        hitsReportQuery.AddEntityToQuery(ruleGuid, ruleEntity.Type);
                    }
                }
            }

            // Time range
            if (lprHitsReportFilter.EventTime != null)
            {
                hitsReportQuery.TimeRange = FlattenTime(lprHitsReportFilter.EventTime);
            }

            if (lprHitsReportFilter.HitTypes != null)
            {
                if (lprHitsReportFilter.HitTypes.ItemsList != null)
                {
                    foreach (object key in lprHitsReportFilter.HitTypes.ItemsList)
                    {
                        // An item that HitTypeConverter cannot map gives null and is skipped, so
                        // it adds no filter. The cast throws if the item is not an
                        // Enumerations.HitType.
                        HitType? hitType = HitTypeConverter((Enumerations.HitType)key);

                        if (hitType.HasValue)
                        {
                            hitsReportQuery.FilterManager.AddOrUpdateFilter(HitFilter.HitType, hitType.Value, ExpressionType.Equal, FieldRangeType.Single);
                        }
                    }
                }
            }

            if (lprHitsReportFilter.ActionTakens != null)
            {
                if (lprHitsReportFilter.ActionTakens.ItemsList != null)
                {
                    foreach (object key in lprHitsReportFilter.ActionTakens.ItemsList)
                    {
                        HitUserAction? hitUserAction = HitUserActionConvert((Enumerations.HitUserAction)key);

                        if (hitUserAction.HasValue)
                        {
                            hitsReportQuery.FilterManager.AddOrUpdateFilter(HitFilter.UserAction, hitUserAction.Value, ExpressionType.Equal, FieldRangeType.Single);
                        }
                    }
                }
            }

            if (lprHitsReportFilter.Users != null)
            {
                foreach (var userGuid in lprHitsReportFilter.Users.IncludedEntities)
                {
                    var userEntity = Proxy.EntityManager.GetEntity<Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(userGuid);
                    if (userEntity != null)
                    {
                        hitsReportQuery.AddEntityToQuery(userGuid, userEntity.Type);
                    }
                }
            }

            if (lprHitsReportFilter.CustomFields != null)
                hitsReportQuery.CustomFields.AddRange(lprHitsReportFilter.CustomFields.FilterValues);

            AddPromotedSearchFilterAnnotationFieldToQuery(lprHitsReportFilter, hitsReportQuery);

            // Partial plates
            if (lprHitsReportFilter.Plate != null)
            {
                // change csv to list
                IEnumerable<string> temp = PlateValidator.SplitPlateListOnValidSeparators(lprHitsReportFilter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                // Each plate is trimmed. A partial plate matches by prefix (Starting), and a full
                // plate matches exactly.
                hitsReportQuery.FilterManager.AddOrUpdateFilter(ReadFilter.LicensePlate,
                    new Collection<string>(temp.ToList()),
                    ExpressionType.Equal,
                    lprHitsReportFilter.Plate.IsPartial ? FieldRangeType.Starting : FieldRangeType.Single);
            }

            // Store the metadata for filtering
            if (lprHitsReportFilter.Metadata != null)
            {
                Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration != null)
                {
                    SystemConfigurationXml licensePlateManagementSettings = Lantedor.Directory.Proxy.Helpers.LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);
                    if (licensePlateManagementSettings != null && licensePlateManagementSettings.ReportSettings != null && licensePlateManagementSettings.ReportSettings.MetadataValues != null)
                    {
                        List<Metadata> metadataList = licensePlateManagementSettings.ReportSettings.MetadataValues;

                        foreach (MetadataItem item in lprHitsReportFilter.Metadata.Values)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                // If this metadata is associated with a custom field, use the custom field and not the metadata to set the filter.
                                var metadata = metadataList.Find(m => m.FieldName == item.Key);

                                // A metadata item linked to a custom field is filtered through
                                // that custom field. All others are filtered as read metadata with
                                // values joined by commas. Empty values are skipped.
                                if (metadata != default && metadata.CustomFieldGuid != Guid.Empty)
                                {
                                    hitsReportQuery.FilterManager.AddOrUpdateFilter(ReadFilter.CustomField, new KeyValuePair<Guid, string>(metadata.CustomFieldGuid, item.Value),
                                        ExpressionType.Equal, FieldRangeType.Single);
                                }
                                else
                                {
                                    string value = StringFormatter.ConvertToCommaSeparatedValues(item.Value);
                                    hitsReportQuery.FilterManager.AddOrUpdateFilter(ReadFilter.ReadMetadata, new KeyValuePair<string, string>(item.Key, value),
                                        ExpressionType.Equal, FieldRangeType.Single);
                                }
                            }
                        }
                    }
                }
            }

            if (lprHitsReportFilter.RejectReasons != null)
            {
                // This cast throws if ItemsList is not an IList<string>.
                hitsReportQuery.FilterManager.AddOrUpdateFilter(HitFilter.RejectReason, new Collection<string>((IList<string>)lprHitsReportFilter.RejectReasons.ItemsList), ExpressionType.Equal, FieldRangeType.Single);
            }

            if (lprHitsReportFilter.AcceptReasons != null)
            {
                hitsReportQuery.FilterManager.AddOrUpdateFilter(HitFilter.AcceptReason, lprHitsReportFilter.AcceptReasons.AcceptReasons, ExpressionType.Equal, FieldRangeType.Single);
            }

            if (lprHitsReportFilter.Regions != null && lprHitsReportFilter.Regions.Regions.Count > 0)
            {
                // A location criterion under the name 511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9 is
                // looked for at the top level and one level down in the enhanced criteria. The
                // regions are added only when neither level has it.
                if (lprHitsReportFilter.EnhancedCriterias == null || lprHitsReportFilter.EnhancedCriterias.All(x => x.Name != "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9" && x.Children.All(y => y.Name != "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9")))
                { // if enhanced search already contains location, don't add it twice
                    hitsReportQuery.FilterManager.Filters.AppendLocationFilter(lprHitsReportFilter.Regions, ExpressionType.Equal, FieldRangeType.Single);
                }
            }

            if (lprHitsReportFilter.ImportedEventTime != null)
            {
                // Add imported event time condition
                hitsReportQuery.FilterManager.AddOrUpdateFilter(ReadFilter.ImportedEventTime,
                    FlattenTime(lprHitsReportFilter.ImportedEventTime), ExpressionType.Equal, FieldRangeType.Single);
            }
            if (lprHitsReportFilter.IsProtectedCriterion != null)
            {
                hitsReportQuery.FilterManager.AddOrUpdateFilter(ReadFilter.IsProtected, lprHitsReportFilter.IsProtectedCriterion.Value, ExpressionType.Equal, FieldRangeType.Single);
            }

            if (lprHitsReportFilter.IsPostMatchedCriterion != null)
            {
                hitsReportQuery.FilterManager.AddOrUpdateFilter(HitFilter.IsPostMatched, lprHitsReportFilter.IsPostMatchedCriterion.Value, ExpressionType.Equal, FieldRangeType.Single);
            }

            if (lprHitsReportFilter.RecurrenceDates != null)
            {
                // The recurrence dates are computed from TimeRange, so this must run after the
                // event time filter is set above. If EventTime was null, TimeRange keeps whatever
                // value it had.
                hitsReportQuery.RecurrenceDates = lprHitsReportFilter.RecurrenceDates.ComputeRecurrenceDates(hitsReportQuery.TimeRange);
                hitsReportQuery.FilterCommonPlates = lprHitsReportFilter.RecurrenceDates.FilterCommonPlates;

                // This reads Patrollers without a null check, although the entity step above
                // allows it to be null. A recurrence filter with no patroller selection throws
                // here.
                var includedEntities = lprHitsReportFilter.Patrollers.IncludedEntities;
                var excludedEntities = lprHitsReportFilter.Patrollers.ExcludedEntities;

                var allowedTypes = new EntityTypeCollection();
                allowedTypes.Add(EntityType.LprCamera);

                AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(includedEntities, excludedEntities, allowedTypes, Lantedor.LicensePlateManagement.Common.FeatureFlags.FeatureVersions.AdvancedTimestampHitsReportMinimumVersion,
                     string.Format(TLanguage.GetString(17390), TLanguage.GetString(201338231)));
            }

            if (lprHitsReportFilter.EnhancedCriterias != null && lprHitsReportFilter.EnhancedCriterias.Any())
            {
                foreach (var enhancedCriteria in lprHitsReportFilter.EnhancedCriterias)
                {
                    var reportQueryFilters = enhancedCriteria.ConvertToReportQueryFilters(this.Proxy);
                    if (reportQueryFilters != null && reportQueryFilters.Any())
                    {
                        if (enhancedCriteria.Children != null && enhancedCriteria.Children.Any())
                        {
                            // The children are attached only to the first converted filter. Any
                            // other filters from the same criterion are added without children.
                            reportQueryFilters[0].Children = new List<IReportQueryFilter>();

                            foreach (var child in enhancedCriteria.Children)
                            {
                                reportQueryFilters[0].Children.AddRange(child.ConvertToReportQueryFilters(this.Proxy));
                            }
                        }

                        hitsReportQuery.FilterManager.Filters.AddRange(reportQueryFilters);
                    }
                }

                // This reads Patrollers without a null check. An enhanced search with no patroller
                // selection throws here.
                var includedEntities = lprHitsReportFilter.Patrollers.IncludedEntities;
                var excludedEntities = lprHitsReportFilter.Patrollers.ExcludedEntities;

                var allowedTypes = new EntityTypeCollection();
                allowedTypes.Add(EntityType.LprCamera);

                AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(includedEntities, excludedEntities, allowedTypes, Lantedor.LicensePlateManagement.Common.FeatureFlags.FeatureVersions.EnhancedReportSearchMinimumVersion,
                     string.Format(TLanguage.GetString(17390), TLanguage.GetString(17235)));
            }

            // The version errors appended above are thrown here, before the query is sent. A
            // failing version check stops the report from running.
            ThrowErrorsIfAny();

            // No images are asked for with the query. Images are loaded later through the
            // HitsImageLoaderFactory given to the result.
            hitsReportQuery.RetrieveImagesOptions = Lantedor.LicensePlateManagement.DataSet.RetrieveImagesOptions.None;

            // Send request to the Security Center server
            Cookie = Proxy.ReportManager.BeginReportQuery(hitsReportQuery, Timeout);
        }

        /// <summary>
        /// Resets the reset event for the map
        /// </summary>
        public void ResetMapReadyEvent()
        {
            // Call this before SubscribeMapReadyEvent and WaitForMapReadyEvent. Otherwise the wait
            // returns at once because the event is still signalled from before.
            MapReadyEvent.Reset();
        }

        /// <summary>
        /// Subscribes the map ready event.
        /// </summary>
        public void SubscribeMapReadyEvent()
        {
            MapControl.MapEngine.Ready += OnMapReady;
        }

        /// <summary>
        /// Unsubscribes the map ready event.
        /// </summary>
        public void UnsubscribeMapReadyEvent()
        {
            MapControl.MapEngine.Ready -= OnMapReady;
        }

        /// <summary>
        /// Waits for the the map ready event.
        /// </summary>
        public void WaitForMapReadyEvent(int milliseconds)
        {
            // The result of WaitOne is ignored, so a timeout and a ready map look the same to the
            // caller.
            MapReadyEvent.WaitOne(milliseconds);
        }

        /// <summary>
        /// Creates the report filter instance
        /// </summary>
        /// <returns>New report filter instance</returns>
        protected override ReportFilterBase CreateReportFilter()
        {
            return new LprHitsReportFilter();
        }

        /// <summary>
        /// Creates the report query.
        /// </summary>
        protected override IQuery CreateReportQuery()
        {
            var lprHitsReportFilter = (LprHitsReportFilter)Filter;
            // Device time zones are used only when the user enables them and the event time filter
            // is an absolute range. A missing filter, a missing event time or a relative range
            // gives false.
            var query = new Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && lprHitsReportFilter != null && lprHitsReportFilter.EventTime != null && lprHitsReportFilter.EventTime.IsAbsolute);
            // MaxResultsCount asks for one row more than MaximumResultCount, so getting that extra
            // row shows the result was cut off. Example: with a limit of 1000 the query asks for
            // 1001. The value -1 means no limit and is passed on unchanged.
            query.MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1;
            return query;
        }

        /// <summary>
        /// Creates the result object for this report.
        /// </summary>
        protected override ReportResultBase CreateReportResult()
        {
            return new LprHitsReportResult(new HitsImageLoaderFactory(base.Workspace, "HitRead"), base.Fields);
        }

        /// <summary>
        /// Inserts the default commands.
        /// </summary>
        protected override void InsertDefaultCommands()
        {
            // add on top of the default commands
            base.InsertDefaultCommands();

            var commandProtect = new ReportCommand(this, Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.Protected), TLanguage.GetString(4591));
            commandProtect.EvaluateCanExecute += OnCommandProtectCanExecute;
            commandProtect.Executed += OnCommandProtectExecuted;
            AddCommand(commandProtect);

            var commandUnprotect = new ReportCommand(this, Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.Unprotected), TLanguage.GetString(4592));
            commandUnprotect.EvaluateCanExecute += OnCommandUnprotectCanExecute;
            commandUnprotect.Executed += OnCommandUnprotectExecuted;
            AddCommand(commandUnprotect);

            var commandDeleteLPRHit = new ReportCommand(this, Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.Delete), TLanguage.GetString(12823));
            commandDeleteLPRHit.EvaluateCanExecute += OnCommandDeleteHitCanExecute;
            commandDeleteLPRHit.Executed += OnCommandDeleteHitExecuted;
            AddCommand(commandDeleteLPRHit);
        }

        /// <summary>
        /// Inserts the default fields.
        /// </summary>
        protected override void InsertDefaultFields()
        {
            // Set report type
            ReportType = MetadataType.LPRHit;

            // LPR rule name field
            InsertField("LprRuleName", true);

            // LPR hit type name field
            InsertField("LprHitTypeName", true);

            //LPR reject reason
            InsertField("LprRejectReason", true);

            // LPR accept reason
            InsertField("LprAcceptReason", true);

            // LPR plate country
            InsertField("LprPlateState", true);

            // LPR imported event timestamp
            InsertField("LprTimestampUtcImported", false);

            // LPR first read timestamp
            InsertField("LprRead1Timestamp", false);

            // LPR second read timestamp
            InsertField("LprRead2Timestamp", false);

            // Lpr inventory location
            InsertField(InventoryLocation);

            // LPR is post matched field
            InsertField("IsPostMatched");

            // Fields are inserted before base.InsertDefaultFields, so they come before the common
            // fields.
            InsertField("LprHitIsEnforced");

            // Insert common fields
            base.InsertDefaultFields();

            // These fields appear only when the feature flag is on and metadata fields with these
            // friendly names exist. MakeFieldVisibleByDefault skips any name that is not found.
            if (Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled)
            {
                // Make the enhanced sharp analytics messaging fields visible by default.
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Color");
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Type");
                MakeFieldVisibleByDefault("MD_Vehicle_x0020_Make");
                MakeFieldVisibleByDefault("MD_Speed");
            }

            // Set default sort descriptions
            this.Result.SortDescriptions.Add(new SortDescription("EventTimestamp", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Inserts the metadata fields.
        /// </summary>
        protected override void InsertMetadataFields()
        {
            List<IField> fields = AutoVuReportHelper.RetrieveMetadataFields(Workspace, MetadataType.PlateMetadata);
            fields.AddRange(AutoVuReportHelper.RetrieveMetadataFields(Workspace, MetadataType.HitsMetadata));

            foreach (IField metadataField in fields)
            {
                string friendlyName = metadataField.Name;
                // Plate and hits metadata can share a name. The first one found (plate metadata)
                // is kept, and the second is ignored.
                if (!m_metadataFields.ContainsKey(friendlyName))
                {
                    m_metadataFields.Add(friendlyName, metadataField);
                    InsertField(friendlyName);
                }
            }
        }

        /// <summary>
        /// Merges the report results for this report type.
        /// </summary>
        /// <param name="e">Report result data.</param>
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            AutoVuDataSet result = (AutoVuDataSet)e.Result;
            if (!IsReportCountOnly)
            {
                TotalCount = null;
                if (result.Hits != null)
                {
                    // Hits is disposed once merged, so it must not be used after this point.
                    Result.MergeResult(result.Hits);
                    result.Hits.Dispose();
                }
            }
            else
            {
                if (result.Statistics != null && result.Statistics.Count > 0)
                {
                    DataRow statRow = result.Statistics.Rows[0];
                    if (!statRow.IsNull(0))
                    {
                        // Several result batches can arrive. The first non-null statistic starts
                        // the total at 0, and later batches add to it.
                        TotalCount = TotalCount == null ? 0 : TotalCount;
                        TotalCount = TotalCount + (int)statRow[0];
                    }
                }
                else if (result.Hits != null)
                {
                    // A null total is treated as 0 before this batch's hits are added.
                    TotalCount = TotalCount == null ? 0 : TotalCount;
                    TotalCount = TotalCount + result.Hits.Count;
                    result.Hits.Dispose();
                }
                else
                {
                    // A batch with neither statistics nor hits adds nothing and leaves the total
                    // summed from the others as it is.
                }
            }
        }

        #endregion

        /// <summary>
        /// Add a report query filter containing the criteria for the promoted search filter that is mapped to a metadata annotation field
        /// </summary>
        /// <param name="filter">The filter used for the report</param>
        /// <param name="query">The query that needs to be appended the new annotation filters</param>
        private void AddPromotedSearchFilterAnnotationFieldToQuery(LprHitsReportFilter filter, Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery query)
        {
            try
            {
                // Any failure, including a missing system configuration, is logged and swallowed.
                // The report then runs without the vehicle annotation filters.
                SystemConfigurationXml systemConfiguration = GetLicensePlateManagementSettings();

                if (ConfigSettingsContainsMetadatas(systemConfiguration))
                {
                    if (filter.VehicleType != null && IsFieldNameIncludedInMetadatasAnnotations(systemConfiguration, VehicleType))
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleType);

                    if (filter.VehicleColor != null && IsFieldNameIncludedInMetadatasAnnotations(systemConfiguration, VehicleColor))
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleColor);

                    if (filter.VehicleMake != null && IsFieldNameIncludedInMetadatasAnnotations(systemConfiguration, VehicleMake))
                        IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleMake);
                }
                else
                {
                    s_logger.TraceWarning("Could not fetch the list of metadatas from the license platemangement config settings. This will prevent the annotation field filters to not be included in the hits reports");
                }
            }
            catch (Exception ex)
            {
                s_logger.TraceWarning(ex, "Something wrong happened when trying to include annotation field search filter to the hits report query");
            }
        }

        /// <summary>
        /// Check if there is no config settings related to the metadata
        /// </summary>
        /// <param name="xml">The system configuration</param>
        /// <returns>Whether or not there is a metadata config settings</returns>
        private bool ConfigSettingsContainsMetadatas(SystemConfigurationXml xml)
        {
            return xml != default && xml.ReportSettings != default && xml.ReportSettings.MetadataValues != default;
        }

        /// <summary>
        /// Retrieve the systemConfiguration in case there is a problem
        /// </summary>
        private SystemConfigurationXml GetLicensePlateManagementSettings()
        {
            Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;

            // The exception is caught by AddPromotedSearchFilterAnnotationFieldToQuery and only
            // logged there.
            if (systemConfiguration == default)
                throw new Exception("No license plate management settings could be found. A problem contacting proxy or deserializing problem could have happened");

            return Lantedor.Directory.Proxy.Helpers.LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);
        }

        /// <summary>
        /// Appends the concerned search criteria and its value to the FilterManager
        /// </summary>
        /// <param name="query">The query that needs to be appended the new annotation filters</param>
        /// <param name="filter"> The report hits filter containing the different search criterias selected</param>
        /// <param name="annotationFieldName">The annotationField that will be included</param>
        /// <exception cref="NotSupportedException"></exception>
        private void IncludeSearchFilterToAnnotationFieldSearch(Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery query, LprHitsReportFilter filter, string annotationFieldName)
        {
            string values;
            switch (annotationFieldName)
            {
                case VehicleType:
                    values = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleType.Types);
                    break;
                case VehicleColor:
                    values = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleColor.Colors);
                    break;
                case VehicleMake:
                    values = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleMake.Makers);
                    break;
                default:
                    // Only VehicleType, VehicleColor and VehicleMake are handled. Any other name
                    // throws, and the caller catches and logs it.
                    throw new NotSupportedException("Trying to insert a non-valid search attribute to the metadata annotation field search for ReadsReportQuery");
            }

            query.FilterManager.AddOrUpdateFilter(ReadFilter.ReadMetadata, new KeyValuePair<string, string>(annotationFieldName, values), ExpressionType.Equal, FieldRangeType.Single);
        }

        /// <summary>
        /// Check if a metadata's fieldName has a specific metadataField
        /// </summary>
        /// <param name="systemConfiguration">The system configuration containing all the metadatas with their fieldname</param>
        /// <param name="annotationFieldName">The field to be looked at</param>
        /// <returns> Whether or not the given field match a metadata field in the metadataList</returns>
        private bool IsFieldNameIncludedInMetadatasAnnotations(SystemConfigurationXml systemConfiguration, string annotationFieldName)
        {
            return systemConfiguration.ReportSettings.MetadataValues.Any(m => m.FieldName == annotationFieldName);
        }

        /// <summary>
        /// Makes the field visible by default if the field name can be found.
        /// </summary>
        /// <param name="fieldFriendlyName">The friendly name of the field</param>
        private void MakeFieldVisibleByDefault(string fieldFriendlyName)
        {
            // Since we do not know the actual name of the fields since they are created at runtime without the post parameters
            // we try to find the fields by their friendly name. The key of the dictionary will be the designer name which will contain the 
            // post parameters.
            var field = GetField(fieldFriendlyName);
            if (field != null)
            {
                field.IsVisible = true;
            }
        }
    }
}
