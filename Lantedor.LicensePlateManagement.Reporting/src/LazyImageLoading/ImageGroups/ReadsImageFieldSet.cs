/*
 * Field set for plate read reports, where the plate read column itself holds the PlateRead object.
 * GetPlateReadInfo returns null when the column is missing or the cell is not a PlateRead, which
 * makes the base class skip the row; otherwise it wraps the read in a PlateReadInfo.
 */
using System.Data;
using Lantedor;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    public class ReadsImageFieldSet : LprImageFieldSet
    {
        #region Constructors
        /// <summary>
        /// Without a tire or overview column, that slot stays disabled in every image operation.
        /// </summary>
        public ReadsImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn)
            : base(plateReadColumn, lprImageColumn, contextImageColumn)
        {
        }

        public ReadsImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn, string tireOrOverviewColumn)
            : base(plateReadColumn, lprImageColumn, contextImageColumn, tireOrOverviewColumn)
        {
        }
        #endregion

        #region LprImageFieldSet overrides
        public override PlateReadInfo GetPlateReadInfo(DataRow row)
        {
            Guard.ArgumentNotNull(row, "row");

            if (!row.Table.Columns.Contains(PlateReadColumn))
            {
                return null;
            }

            var plateReadInfo = row[PlateReadColumn] as PlateRead;
            return plateReadInfo == null
                ? null
                : PlateReadInfo.New(plateReadInfo);
        }
        #endregion
    }
}
