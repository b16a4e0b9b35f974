namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using Lantedor.LicensePlateManagement.Common.Enumerations;

    /// <summary>
    /// Filter restricted to the plate metadata types of a hit.
    /// </summary>
    public class HitMetadataFilter : MetadataFilter
    {
        /// <inheritdoc />
        public override void SetParameters(params object[] objParams)
        {
            // A null array leaves the current type set untouched.
            if (objParams == null)
            {
                return;
            }

            // Any supplied parameters are ignored; the set is always replaced by exactly these two
            // types, and clearing first keeps repeated calls from adding them twice.
            m_type.Clear();

            // Special handling of these types
            m_type.Add(MetadataType.Plate);
            m_type.Add(MetadataType.LongPlate);
        }
    }
}
