// Stand-in for the host platform's Lantedor.Camera.Interfaces.LorleTro (builds the plate reads of a parking row and gives its columns the shared report names).
using System;
using System.Data;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Reporting;

namespace Lantedor.Camera.Interfaces
{
    public static class LorleTro
    {
        /// <summary>The read that opened the session: the row's columns named "Entry…".</summary>
        public static PlateRead ExtractSessionEntryRead(DataRow row) => ExtractRead(row, "Entry");

        /// <summary>The read that closed the session: the row's columns named "Exit…".</summary>
        public static PlateRead ExtractSessionExitRead(DataRow row) => ExtractRead(row, "Exit");

        /// <summary>The read of a zone event: the row's columns named "Read…".</summary>
        public static PlateRead ExtractEventRead(DataRow row) => ExtractRead(row, "Read");

        /// <summary>Gives the row's read columns the shared report names (the event read's; entry/exit columns keep theirs).</summary>
        public static void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            switch(dataColumn.ColumnName)
            {
                case "ReadId": dataColumn.ColumnName = ReportsConstants.LprReadId; break;
                case "ReadPlate": dataColumn.ColumnName = ReportsConstants.LprPlate; break;
                case "ReadPlateState": dataColumn.ColumnName = ReportsConstants.LprPlateState; break;
                case "TimestampUtc": dataColumn.ColumnName = ReportsConstants.EventTimestamp; break;
            }
        }

        private static PlateRead ExtractRead(DataRow row, string prefix)
        {
            if(row == null || !Has(row, prefix + "Id"))
            {
                return null;
            }

            var read = new PlateRead { Id = (Guid)row[prefix + "Id"] };
            if(Has(row, prefix + "Plate"))
            {
                read.Plate = new Plate((string)row[prefix + "Plate"]) { State = Has(row, prefix + "PlateState") ? (string)row[prefix + "PlateState"] : null };
            }
            if(Has(row, prefix + "TimestampUtc"))
            {
                read.Timestamp = (DateTime)row[prefix + "TimestampUtc"];
            }
            if(Has(row, prefix + "UnitId"))
            {
                read.UnitId = (Guid)row[prefix + "UnitId"];
            }
            return read;
        }

        private static bool Has(DataRow row, string column) => row.Table.Columns.Contains(column) && !row.IsNull(column);
    }
}
