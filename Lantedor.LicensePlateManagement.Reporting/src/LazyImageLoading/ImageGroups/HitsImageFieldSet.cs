using System;
using System.Data;
using Lantedor;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    using HitType = Lantedor.LicensePlateManagement.Common.Enumerations.HitType;
    /// <summary>
    /// Handles the logistics of processing plate reads based on the hit reads.
    /// </summary>
    public class HitsImageFieldSet : LprImageFieldSet
    {
        /// <summary>
        /// Name of the column holding the HitRead object, which wraps the plate read of the row.
        /// </summary>
        protected readonly string HitReadColumn;

        /// <summary>
        /// Constructor.
        /// </summary>
        public HitsImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn,
            string tireOrOverviewColumn, string hitReadColumn)
            : base(plateReadColumn, lprImageColumn, contextImageColumn, tireOrOverviewColumn)
        {
            Guard.ArgumentNotNullOrEmptyString(hitReadColumn, "hitReadColumn");
            HitReadColumn = hitReadColumn;
        }

        public override PlateReadInfo GetPlateReadInfo(DataRow row)
        {
            Guard.ArgumentNotNull(row, "row");

            // if the columns are missing, this is not the right field set.
            if (!row.Table.Columns.Contains(HitReadColumn) || !row.Table.Columns.Contains(PlateReadColumn))
            {
                return null;
            }

            var hitRead = row[HitReadColumn] as HitRead;

            // if the HitRead object is missing, this is not the hit read field or the row value was null
            return hitRead == null
                ? null
                : PlateReadInfo.New(hitRead.Id, hitRead.Timestamp, hitRead.PlatesRead);
        }

        /// <summary>
        /// Checks if we should manage the Tire or Overview image in <see cref="ILprImageFieldSet.SetImages"/>.
        /// </summary>
        /// <remarks>
        /// The Tire and Overview image are sent in the plate read which is in the hits, 
        /// bot we don't want to include them in the reads report
        /// </remarks>
        protected override bool ShouldSetTireOrOverviewImage(PlateRead plateRead)
        {
            // A null plate read never gets the tire or overview image; only allowed hits do.
            return plateRead != null && plateRead.HitType == HitType.Allowed;
        }
    }
}
