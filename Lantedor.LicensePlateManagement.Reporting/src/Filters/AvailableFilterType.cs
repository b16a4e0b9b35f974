namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;

    /// <summary>Class representing any available filter</summary>
    public class AvailableFilterType
    {
        /// <summary>Gets or sets the filter parameters.</summary>
        /// <value>The filter parameters.</value>
        public object[] FilterParameters { get; set; }

        /// <summary>Gets or sets the type of the filter.</summary>
        /// <value>The type of the filter.</value>
        public Type FilterType { get; set; }

        /// <summary>Gets or sets the type of the filter value.</summary>
        /// <value>The type of the filter value.</value>
        public FilterValueType FilterValueType { get; set; }

        /// <summary>Gets or sets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>Gets or sets the name of the user readable.</summary>
        /// <value>The name of the user readable.</value>
        public string UserReadableName { get; set; }

        /// <summary>Initializes a new instance of the <see cref="AvailableFilterType" /> class.</summary>
        /// <param name="name">The name.</param>
        /// <param name="userReadableName">Name of the user readable.</param>
        /// <param name="filterType">Type of the filter.</param>
        /// <param name="filterValueType">Type of the filter value.</param>
        /// <param name="filterParameters">The filter parameters.</param>
        public AvailableFilterType(
            string name,
            string userReadableName,
            Type filterType,
            FilterValueType filterValueType,
            params object[] filterParameters)
        {
            // Name identifies the filter, while UserReadableName is the display text.
            Name = name;
            UserReadableName = userReadableName;
            FilterType = filterType;
            FilterValueType = filterValueType;
            // The params array is kept as passed, not copied. Called with no extra arguments it is
            // an empty array, not null, so callers can read its Length safely unless null is
            // passed explicitly.
            FilterParameters = filterParameters;
        }
    }
}
