using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Platform.Windows.Controls.Search.Fields
{
    /// <summary>
    /// Defines the search field used for searching entities
    /// </summary>
    public class CriteriaField : ISearchCriteria
    {
        /// <summary>
        /// Gets or sets the field name.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaField"/> class.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public CriteriaField(FilterBase filter)
        {
            // If the filter is not applied, FieldName and Value stay null. A null filter throws.
            if (filter.IsApplied)
            {
                Value = filter.Value;
                FieldName = filter.FilterName;
            }
        }

        public CriteriaField()
        {
        }
    }
}
