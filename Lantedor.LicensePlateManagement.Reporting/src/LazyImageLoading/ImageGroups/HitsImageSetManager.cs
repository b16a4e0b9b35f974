using Lantedor;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    /// <summary>
    /// This is a specialized image set manager used to handle the hits report images. 
    /// Because we will need the hit read columns in all the report images, we need a copy of the columns.
    /// </summary>
    public class HitsImageSetManager : LprImageSetManager
    {
        #region Private fields
        /// <summary>
        /// Passed into every field set so each set can read the hit from the row.
        /// </summary>
        protected readonly string HitReadColumn;
        #endregion

        #region Constructors
        /// <summary>
        /// The hit read column must be non-empty; an empty name is rejected here rather than at
        /// each lookup.
        /// </summary>
        public HitsImageSetManager(IFieldCollection reportFields, string hitReadColumn)
            : base(reportFields)
        {
            Guard.ArgumentNotNullOrEmptyString(hitReadColumn, "hitReadColumn");

            HitReadColumn = hitReadColumn;
        }
        #endregion

        protected override ILprImageFieldSet CreateImageSet(string plateReadField, string lprImageField, string contextImageField,
            string tireOrOverviewImageField)
        {
            // Every registered set shares the same hit read column.
            return new HitsImageFieldSet(plateReadField, lprImageField, contextImageField,
                tireOrOverviewImageField, HitReadColumn);
        }
    }
}
