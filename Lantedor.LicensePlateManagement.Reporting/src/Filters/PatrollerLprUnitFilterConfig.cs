namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    #region Using directives.

    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using System;

    #endregion

    /// <summary>
    /// Configuration for a LprUnit and DateTime range basefilter
    /// </summary>
    public sealed class PatrollerLprUnitFilterConfig : EntityFilterConfig
    {
        /// <summary>
        /// Gets the entities that can be filtered for this specific instance
        /// </summary>
        public override IEntityTypeCollectionData EntityTypes
        {
            get
            {
                // Access control units are added with an extra value of 4, unlike the two LPR
                // types.
                var entityTypes = new EntityTypeCollectionData
                {
                    { EntityType.Lpr },
                    { EntityType.PatrollerLpr },
                    { EntityType.AccessControlUnit, 4 }
                };
                return entityTypes;
            }
        }
    }
}
