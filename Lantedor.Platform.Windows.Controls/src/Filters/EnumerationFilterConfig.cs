using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Class to define the configuration of the EnumerationFilter
    /// </summary>
    public abstract class EnumerationFilterConfig
    {
        /// <summary>
        /// Retrieves accepted enumeration values, or null if all enumeration values are enabled
        /// </summary>
        public virtual IList<Enum> AcceptedValues => null;

        /// <summary>
        /// Determines whether filter allows multi selection
        /// </summary>
        public virtual bool EnableMultiSelection => true;

        /// <summary>
        /// Sets the values to check for an edition of a report
        /// </summary>
        /// <param name="values">The desired values</param>
        public virtual void SetDesiredValues(IList<Enum> values)
        {}
    }
}
