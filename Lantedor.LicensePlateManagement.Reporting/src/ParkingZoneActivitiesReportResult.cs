/*
 * Prepares parking zone activities tables for display and export. The constructor registers a
 * PlateRead1 column with its plate and context image columns for lazy loading, and with the tire
 * image column as well for export. MergeResult adds PlateRead1 and fills it on each row through
 * LorleTro before the base merge. When the EventType column is merged, an EventName column gets
 * localized text built from each row's event type and subtype. RenameColumn sends activities
 * tables to LorleTro and other tables to the base class.
 */
using System;
using System.Data;
using Lantedor.Camera.Interfaces;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Parking report result
    /// </summary>
    public class ParkingZoneActivitiesReportResult : ParkingZoneReportResult
    {
        #region Constructors

        public ParkingZoneActivitiesReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
            : base(imageLoaderFactory, reportFields)
        {
            ImageLoader.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage");
            // Export also covers the tire image column, which the lazy loader does not.
            m_imageExportManager.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
        }

        #endregion
        #region Methods

        public override bool MergeResult(DataTable dt)
        {
            if(dt is AutoVuDataSet.ParkingZoneActivitiesDataTable pzActivityTable)
            {
                // The column name must match the first name registered in the constructor, or the
                // image sets find no read.
                var plateReadColumn = InsertColumn(pzActivityTable, "PlateRead1", typeof(PlateRead));

                foreach(AutoVuDataSet.ParkingZoneActivitiesRow pzActivityRow in pzActivityTable.Rows)
                {
                    pzActivityRow[plateReadColumn] = LorleTro.ExtractEventRead(pzActivityRow);
                }
            }
            return base.MergeResult(dt);
        }

        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            // Only the EventType column triggers this step; every other column goes straight to
            // the base method.
            if(dataColumn.ColumnName == "EventType")
            {
                if(!(dataTable is AutoVuDataSet.ParkingZoneActivitiesDataTable pzActivitiesTable))
                {
                    // An EventType column on any other table type returns false without calling
                    // the base method.
                    return false;
                }

                var alarmNameColumn = InsertColumn(pzActivitiesTable, "EventName", typeof(string));
                foreach(AutoVuDataSet.ParkingZoneActivitiesRow pzActivityRow in pzActivitiesTable.Rows)
                {
                    // EventBuilder gives a string id for the type and subtype pair, and TLanguage
                    // turns it into display text, which fills the EventName field that the report
                    // shows.
                    var eventNameStringId = EventBuilder.GetName((EventType)pzActivityRow.EventType, pzActivityRow.EventSubType);
                    pzActivityRow[alarmNameColumn.Ordinal] = TLanguage.GetString(eventNameStringId);
                }
            }

            return base.MergeAssociatedColumns(dataTable, dataColumn);
        }

        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // Null is rejected here before the type test could send it to the base method.
            if(dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            if(!(dataTable is AutoVuDataSet.ParkingZoneActivitiesDataTable pzActivitiesTable))
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            LorleTro.RenameColumn(pzActivitiesTable, dataColumn);
        }

        #endregion
    }
}
