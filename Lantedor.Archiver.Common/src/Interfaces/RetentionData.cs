using System;

namespace Lantedor.Archiver.Common.Interfaces
{
    /// <summary>
    /// Represents the retention policy a particular role (i.e. camera)
    /// </summary>
    public struct RetentionData
    {
        /// <summary>
        /// Gets or sets the Z-GUID of the collection the role belongs to, or <see cref="Guid.Empty"/> if there is none.
        /// </summary>
        public Guid Collection { get; set; }

        /// <summary>
        /// Gets or sets the retention period to be applied, or null for infinite retention.
        /// </summary>
        public TimeSpan? RetentionPeriod { get; set; }
    }
}
