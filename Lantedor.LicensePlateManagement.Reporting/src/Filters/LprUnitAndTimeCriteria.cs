namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    #region Using directives.

    using Lantedor.Platform.Resources.Provider;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Serialization;
    using Lantedor.Synergis.Windows.Data.Criterias;

    #endregion

    /// <summary>
    /// Filter that regroups a criteria of LprUnits and a dateTimeRange
    /// </summary>
    public class LprUnitAndTimeCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the lprunit criteria.
        /// </summary>
        public EntityCriteria LprUnitCriteria { get; set; }

        /// <summary>
        /// Gets or sets the datetime criteria.
        /// </summary>
        public DateTimeCriteria DateTimeCriteria { get; set; }
    }
}
