/*
 * Builds and starts the duplicate plate reads query for an AutoVu report. CreateReportFilter
 * supplies the filter type, CreateReportQuery creates the query with a row cap, and Execute copies
 * each non-null criterion from the filter onto that query after base.Execute has run. Patroller
 * entities are either handed over for expansion or resolved and added one by one, plate text is
 * split into several values, and the duplicate distance is converted to meters. Version errors are
 * raised before the query is passed to BeginReportQuery, and the returned cookie is stored on the
 * report.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Linq;
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using LargeImage = Lantedor.LicensePlateManagement.Resources.Images.LargeImage;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [Report("{68050A71-D336-4417-A527-0F1A24576E4A}", 17419, "{789E8929-5211-47bc-B834-2F27513D332C}", SmallImage.ImgLprDuplicateReadsReport, LargeImage.ImgLprDuplicateReadsReport, 3689, 17418, TechnologyType.AVF)]
    [ReportPageLayout(PageLayout.LprDuplicateReadsReportLayout)]
    [DrillDown(EntityType.IndividualPlate, (byte)4)]
    [DrillDown(EntityType.AutoVuLPR)]
    [DrillDown(EntityType.FixedAutoVuLPR)]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99", "2F13B9CE-98DE-4C37-B567-D96D47D7120E")]
    [PrivilegeSecurity("{9FEAFF70-19E6-4285-8369-6CE7014853F5}")]
    [ExportFullReport(true)]
    public class LprDuplicateReadsReport : AutoVuFederatedReadsMergeReport
    {
        public override void Execute()
        {
            base.Execute();

            // Both as casts give null if Filter or ReportQuery is of another type, so Execute
            // depends on the objects made by CreateReportFilter and CreateReportQuery.
            LprDuplicateReadsReportFilter filter = Filter as LprDuplicateReadsReportFilter;
            DuplicateReadsReportQuery duplicateReadsQuery = ReportQuery as DuplicateReadsReportQuery;
            TotalCount = null;

            if (filter!.Patrollers != null)
            {
                // With expansion, the included and excluded lists go to the query unresolved.
                // Otherwise each included id is looked up so that its entity type can be passed
                // along.
                if (filter.Patrollers.RequiresExpansion)
                {
                    duplicateReadsQuery!.SetExpansion(filter.Patrollers.IncludedEntities, filter.Patrollers.ExcludedEntities);
                }
                else
                {
                    //  If no search (but rather explicit combination), add each selected entity 
                    foreach (Guid entityId in filter.Patrollers.IncludedEntities)
                    {
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                        // Ids the entity manager cannot resolve are skipped without an error.
                        if (entity != null)
                        {
                            duplicateReadsQuery!.AddEntityToQuery(entityId, entity.Type);
                        }
                    }
                }

                // Checks the selected FixedAutoVuLPR entities against
                // DuplicateReadsReportMinimumVersion, with a localized message.
                AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(filter.Patrollers.IncludedEntities,
                    filter.Patrollers.ExcludedEntities,
                    new EntityTypeCollection { EntityType.FixedAutoVuLPR },
                    FeatureVersions.DuplicateReadsReportMinimumVersion,
                    Sentinel.Resources.TLanguage.GetString(4217) + ".");
            }

            // Filter the result on the time
            if (filter.EventTime != null)
            {
                duplicateReadsQuery!.TimeRange = FlattenTime(filter.EventTime);
            }

            //  Filter the result on the plate if filled
            if (filter.Plate != null)
            {
                // The plate field may hold several plates. For example, if the comma is a valid
                // separator, "ABC123, XYZ9" becomes "ABC123" and "XYZ9" after trimming.
                var platesToSearch = (PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate())).Select(p => p.Trim());
                // A partial plate combines the values with Or, and a full plate uses And.
                duplicateReadsQuery!.FilterManager.AddOrUpdateFilter(ReadFilter.LprPlate, new System.Collections.ObjectModel.Collection<string>(platesToSearch.ToList()), ExpressionType.EqualTo, filter.Plate.IsPartial ? FieldRangeType.Or : FieldRangeType.And);
            }

            //  Filter the result on the state if filled
            if (filter.State != null)
            {
                duplicateReadsQuery!.FilterManager.AddOrUpdateFilter(ReadFilter.LprState, filter.State.Value, ExpressionType.EqualTo, FieldRangeType.And);
            }

            //  Filter the result on the imported event time if filled
            if (filter.ImportedEventTime != null)
            {
                duplicateReadsQuery!.FilterManager.AddOrUpdateFilter(ReadFilter.ClientTime, FlattenTime(filter.ImportedEventTime), ExpressionType.EqualTo, FieldRangeType.And);
            }

            //  Filter the result on the distance between plates (meters)
            if (filter.DuplicatePlate != null)
            {
                // The distance is stored in meters whatever unit was picked. For example, 2 in a
                // kilometer unit would give 2000.
                double distance = MeasurementUnit.ConvertToMeters(filter.DuplicatePlate.DistanceMeasurementUnitType, filter.DuplicatePlate.Distance);
                duplicateReadsQuery!.Distance = distance;
                // Travel time is set next to Distance, from the same DuplicatePlate criteria.
                duplicateReadsQuery!.Time = filter.DuplicatePlate.TravelTime;
            }

            // Errors collected above are raised here, before the cookie is assigned, so a failing
            // version check stops the query from starting.
            ThrowErrorsIfAny();

            // Only the RetrieveImageIfNone option is requested for images.
            duplicateReadsQuery!.RetrieveImagesOptions = RetrieveImagesOptions.RetrieveImageIfNone;
            Cookie = Proxy.ReportManager.BeginReportQuery(duplicateReadsQuery, Timeout);
        }

        /// <summary>
        /// Create report filter.
        /// </summary>
        /// <returns></returns>
        protected override ReportFilterBase CreateReportFilter()
        {
            // Execute casts Filter to this type, so this return type must stay
            // LprDuplicateReadsReportFilter.
            return new LprDuplicateReadsReportFilter();
        }

        /// <summary>
        /// Create report query.
        /// </summary>
        /// <returns></returns>
        protected override IQuery CreateReportQuery()
        {
            //  Query using the device time zones for the endpoint entities
            bool isAbsolute = Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones && (Filter as LprDuplicateReadsReportFilter)?.EventTime is { IsAbsolute: true };
            // isAbsolute is true only when the current user queries using device time zones and
            // EventTime is absolute. A null filter or a null EventTime gives false.
            var query = new DuplicateReadsReportQuery(isAbsolute);

            //  To act like the old fixed-size result set, we ask one more record than expected.
            //  If the database retrieves MaxResultsCount + 1 record, we will issue an error.
            query.MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1;
            // A MaximumResultCount of 500 asks for 501 rows, and -1 stays -1 with no cap.
            return query;
        }
    }
}
