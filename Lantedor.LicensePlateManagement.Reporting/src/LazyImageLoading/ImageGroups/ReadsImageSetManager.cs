/*
 * Every image set registered on this manager becomes a ReadsImageFieldSet, and the optional tire
 * or overview column is passed through unchanged.
 */
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    public class ReadsImageSetManager : LprImageSetManager
    {
        public ReadsImageSetManager(IFieldCollection reportFields)
            : base(reportFields)
        {
        }

        protected override ILprImageFieldSet CreateImageSet(string plateReadField, string lprImageField, string contextImageField,
            string tireOrOverviewImageField)
        {
            return new ReadsImageFieldSet(plateReadField, lprImageField, contextImageField, tireOrOverviewImageField);
        }
    }
}
