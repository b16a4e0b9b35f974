/*
 * Prepares parking session tables for the report grid and for export. The constructor registers an
 * entrance set and an exit set, each a plate read column with its plate image and context image
 * columns, with both the lazy image loader and the export manager from the base class. MergeResult
 * adds those two PlateRead columns to a sessions table, fills them on every row through LorleTro,
 * and then hands the table to the base merge. RenameColumn sends session tables to LorleTro and
 * every other table to the base class.
 */
using System;
using System.Data;
using Lantedor.Camera.Interfaces;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    public class ParkingSessionsReportResult : ParkingZoneReportResult
    {
        public ParkingSessionsReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields) : base(imageLoaderFactory, reportFields)
        {
            // The first name in each set is the column that MergeResult creates, so these strings
            // must stay identical to the ones used there, or the loader will find no read for the
            // image columns.
            ImageLoader.RegisterImageSet("ParkingSessionEntrancePlateRead", "ParkingSessionEntranceLprImage", "ParkingSessionEntranceContextImage");
            ImageLoader.RegisterImageSet("ParkingSessionExitPlateRead", "ParkingSessionExitLprImage", "ParkingSessionExitContextImage");
            m_imageExportManager.RegisterImageSet("ParkingSessionEntrancePlateRead", "ParkingSessionEntranceLprImage", "ParkingSessionEntranceContextImage");
            m_imageExportManager.RegisterImageSet("ParkingSessionExitPlateRead", "ParkingSessionExitLprImage", "ParkingSessionExitContextImage");
        }

        public override bool MergeResult(DataTable dt)
        {
            // Any other table type is not changed here and goes straight to the base merge below.
            if(dt is AutoVuDataSet.ParkingSessionsDataTable pzActivityTable)
            {
                // Both columns are created before the row loop because each row is written through
                // the returned column objects.
                var sessionEntryPlateRead = InsertColumn(pzActivityTable, "ParkingSessionEntrancePlateRead", typeof(PlateRead));
                var sessionExitPlateRead = InsertColumn(pzActivityTable, "ParkingSessionExitPlateRead", typeof(PlateRead));

                foreach(AutoVuDataSet.ParkingSessionsRow pzActivityRow in pzActivityTable.Rows)
                {
                    // Every row gets its entrance read and exit read from LorleTro before the base
                    // merge sees the table.
                    pzActivityRow[sessionEntryPlateRead] = LorleTro.ExtractSessionEntryRead(pzActivityRow);
                    pzActivityRow[sessionExitPlateRead] = LorleTro.ExtractSessionExitRead(pzActivityRow);
                }
            }

            // The base merge runs last, so by then the table already carries both plate read
            // columns and their values.
            return base.MergeResult(dt);
        }

        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // The null check comes before the type test; without it a null table would fail the
            // test and go on to the base method.
            if(dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            if(!(dataTable is AutoVuDataSet.ParkingSessionsDataTable pzActivitiesTable))
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            LorleTro.RenameColumn(pzActivitiesTable, dataColumn);
        }
    }
}
