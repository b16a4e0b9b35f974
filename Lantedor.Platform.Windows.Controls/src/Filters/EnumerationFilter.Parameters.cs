using System;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    public partial class EnumerationFilter
    {
        /// <summary>
        /// Gets or sets the test that narrows the values a configuration accepts: only the values it passes are offered.
        /// Null offers them all.
        /// </summary>
        public Func<Enum, bool> ParametersFilter { get; set; }
    }
}
