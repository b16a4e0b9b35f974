/*
 * Parking zone activities report: it builds its column fields, turns its filter into a parking
 * zone activity query and merges the returned table into its result. CreateReportQuery makes the
 * query when the report is set up, and Execute copies each filter criterion into it and starts it
 * through the report manager, keeping the returned cookie. MergeQueryResult takes the
 * ParkingZoneActivities table from each received dataset, merges it into a
 * ParkingZoneActivitiesReportResult and disposes the table. InsertDefaultFields picks the visible
 * columns and sorts them by event time.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Reporting.Converters;
using Lantedor.Synergis.Reporting.Templates;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [Report("{B15D0F33-A3BD-4E50-8A9D-C7016DBF9672}",
        13159,
        "{789E8929-5211-47bc-B834-2F27513D332C}",
        Images.SmallImage.ParkingManagementReport,
        Images.LargeImage.ParkingManagementReport,
        3634,
        13242,
        TechnologyType.LicensePlateRecognition)]
    [DrillDown(EntityType.LprUnit)]
    [DrillDown(EntityType.Camera, DefaultFilterType.Display)]
    [PrivilegeSecurity("{2673BE4A-7A50-4BC9-9CFC-9587E1C915D5}")]
    [FeatureAvailability("105E19B3-5BC4-4DBA-8AC2-1700367662EC")]
    [ReportPageLayout(PageLayout.Landscape)]
    [ExportFullReport(true)]
    [DrillDown(EntityType.ParkingZone)]
    public class ParkingZoneActivitiesReport : ParkingZoneReport
    {
        #region Methods

        /// <summary>
        /// Static, so fields can be built without a report instance. Known names get a configured
        /// field; any other name goes to ProxyReport.BuildField, and a result that is not a Field
        /// becomes null, which makes CreateField fall back to the base method.
        /// </summary>
        public static IField BuildField(IWorkspace workspace, string fieldName)
        {
            switch(fieldName)
            {
                case "ParkingZone":
                    var template = ReportHelper.BuildEntityDataTemplate(workspace, "ParkingZone");
                    // The zone column holds its values as strings; a converter, initialized with
                    // the workspace before it is assigned, formats each value when the report is
                    // printed.
                    var parkingLotField = new Field("ParkingZone", typeof(string), true, 13005, template);
                    var parkingConverter = new EntityGuidToNameConverter("ParkingZone");
                    parkingConverter.Initialize(workspace);
                    parkingLotField.PrintValueConverter = parkingConverter;
                    return parkingLotField;
                case "EventTimestamp":
                    var dateTimeTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "EventTimestamp");
                    // Both time fields show through a date-time template and are formatted by the
                    // time converter only when printed.
                    var eventTimestampField = new Field("EventTimestamp", typeof(DateTime), true, 1894, dateTimeTemplate)
                    {
                        PrintValueConverter = new Lantedor.Synergis.Windows.Data.Converters.UtcTimeToStringConverter(workspace, "EventTimestamp")
                    };
                    return eventTimestampField;
                case "EventName":
                    var eventField = new Field("EventName", typeof(string), true, 1893);
                    return eventField;
                case "ParkingSessionEventExpirationTime":
                    var eventExpirationTimeTemplate = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionEventExpirationTime");
                    var eventExpirationTimeField = new Field("ParkingSessionEventExpirationTime", typeof(DateTime), true, 7164, eventExpirationTimeTemplate)
                    {
                        PrintValueConverter = new Lantedor.Synergis.Windows.Data.Converters.UtcTimeToStringConverter(workspace, "ParkingSessionEventExpirationTime")
                    };
                    return eventExpirationTimeField;

                //Hidden columns
                case "ParkingSessionsId":
                    // These fields pass false as their visibility flag, so they are not shown as
                    // columns.
                    return new Field("ParkingSessionsId", typeof(Guid), false);
                case "LprReadId":
                    return new Field("LprReadId", typeof(Guid), false);
                case "LprRead1Timestamp":
                    return new Field("LprRead1Timestamp", typeof(DateTime), false);
                case "Read1LprCameraDeviceId":
                    return new Field("Read1LprCameraDeviceId", typeof(Guid), false);
                case "EventType":
                    return new Field("EventType", typeof(int), false);
                case "EventSubType":
                    return new Field("EventSubType", typeof(int), false);
                case "LprPlate":
                    // LprPlate sits among the hidden columns but passes true, so it is shown; it
                    // sorts with a culture-aware string comparer.
                    return new Field("LprPlate", typeof(string), true, 4425)
                    {
                        SortComparer = StringComparer.CurrentCulture
                    };
                case "LprPlateState":
                    return new Field("LprPlateState", typeof(string), false);
                case "AdditionalInformation":
                    return new Field("AdditionalInformation", typeof(string), false);
                case "LprPlateImage":
                    //Plate Image Field
                    return new Field("LprPlateImage", typeof(ImageSource), true, 4426, "PlateImgDataTemplate")
                    {
                        InitialWidth = 40,
                        IsImage = true,
                        PrintedType = typeof(byte[])
                    };
                case "LprContextImage":
                    //Context Image Field
                    var contextImageTemplate = "ContextImgDataTemplate";
                    return new Field("LprContextImage"
                        , typeof(ImageSource)
                        , true
                        , 4646
                        , contextImageTemplate)
                    {
                        InitialWidth = 40
                        , IsImage = true
                        , PrintedType = typeof(byte[])
                    };
            }

            return ProxyReport.BuildField(workspace, fieldName) as Field;
        }

        public override IField CreateField(string fieldName)
        {
            // Null from BuildField means the name is not handled here, so the base report creates
            // the field.
            return BuildField(Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        public override void Execute()
        {
            // The base call runs first; in ParkingZoneReport it clears the refresh flag before
            // ProxyReport runs.
            base.Execute();

            // These casts rely on CreateReportFilter and CreateReportQuery having made these exact
            // types.
            var filter = Filter as ParkingZoneActivitiesFilter;
            var query = ReportQuery as ParkingZoneActivityQuery;

            if(filter.ParkingZones != null)
            {
                // When expansion is required, the included and excluded sets go to the query as
                // they are. Otherwise each included id is looked up, and only ids that resolve to
                // a parking zone are added, so unknown ids and other entity types are skipped.
                if(filter.ParkingZones.RequiresExpansion)
                {
                    query.SetExpansion(filter.ParkingZones.IncludedEntities, filter.ParkingZones.ExcludedEntities);
                }
                else
                {
                    foreach(var parkingZoneId in filter.ParkingZones.IncludedEntities)
                    {
                        if(Proxy.EntityManager.GetEntity<IBOEntity>(parkingZoneId) is IBOParkingZone parkingZone)
                        {
                            query.AddEntityToQuery(parkingZoneId, ((IBOEntity)parkingZone).Type);
                        }
                    }
                }
            }

            if(filter.EventTime != null)
            {
                // FlattenTime resolves a relative range at the moment the report runs.
                query.TimeRange = FlattenTime(filter.EventTime);
            }

            if(filter.Events != null && filter.Events.Values != null)
            {
                foreach(EventTypeData eventType in filter.Events.Values)
                {
                    query.EventsSelected.Add(eventType);
                }
            }

            if(filter.Plate != null)
            {
                // The plate text is split on the separators the validator accepts, and each part
                // is trimmed before it is added to the query.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                query.Plates.AddRange(plates);
                query.PartialMatchPlates = filter.Plate.IsPartial;
            }

            // The query asks for no images; images come later through the image sets that the
            // result registers.
            query.RetrieveImagesOptions = RetrieveImagesOptions.None;
            // The cookie returned by the report manager is kept for the running query.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new ParkingZoneActivitiesFilter();
        }

        protected override IQuery CreateReportQuery()
        {
            var filter = Filter as ParkingZoneActivitiesFilter;
            // Device time zones are used only when the user setting is on and the event time
            // filter is present and absolute; a relative range or no time filter uses the default.
            var useDeviceTimeZones = Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones
                && filter?.EventTime != null
                && filter.EventTime.IsAbsolute;

            var query = new ParkingZoneActivityQuery(useDeviceTimeZones);
            // The query asks for one row more than the limit, so 500 becomes 501; this lets a
            // result that exceeds the limit be told apart from one that only fills it. A limit of
            // -1 is passed on unchanged.
            query.MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1;
            return query;
        }

        protected override ReportResultBase CreateReportResult()
        {
            // The result gets a reads image loader factory bound to the workspace, together with
            // this report's fields.
            return new ParkingZoneActivitiesReportResult(new ReadsImageLoaderFactory(Workspace), Fields);
        }

        protected override void InsertDefaultFields()
        {
            base.InsertDefaultFields();

            InsertField("EventTimestamp", true);
            InsertField("EventName", true);
            InsertField("ParkingZone", true);
            InsertField("LprPlate", true);
            InsertField("LprPlateImage", true);
            InsertField("LprContextImage", true);
            InsertField("ParkingSessionEventExpirationTime", true);

            // Rows start sorted by event time, oldest first.
            Result.SortDescriptions.Add(new SortDescription("EventTimestamp", ListSortDirection.Ascending));
        }

        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // The cast expects an AutoVuDataSet; only its ParkingZoneActivities table is merged,
            // and that table is disposed right after the merge.
            var dataSet = (AutoVuDataSet)e.Result;
            Result.MergeResult(dataSet.ParkingZoneActivities);
            dataSet.ParkingZoneActivities.Dispose();
        }

        #endregion
    }
}
