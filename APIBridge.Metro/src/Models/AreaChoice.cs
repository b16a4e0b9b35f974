using System;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// A single row in the Reconfigure Decoders dialog's Area dropdown.
    /// Holds the Lantedor Area entity's GUID, its display name, and a count
    /// of monitors directly parented under it.
    /// </summary>
    public class AreaChoice
    {
        /// <summary>
        /// The Area entity GUID.
        /// </summary>
        public Guid AreaGuid { get; set; }

        /// <summary>Display name shown in the ComboBox.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Path of ancestor area names, e.g. "Building A\Floor 2".
        /// Empty for root-level areas.
        /// </summary>
        public string ParentPath { get; set; } = string.Empty;

        /// <summary>
        /// How many monitors are parented under this area. Surfaced in the
        /// Display string so the user can see "Floor 2 (3 monitors)".
        /// </summary>
        public int MonitorCount { get; set; } = 0;

        /// <summary>
        /// What appears in the ComboBox row.
        /// Nested areas appear as "Parent\Child  (k monitors)"; root areas
        /// drop the prefix and read "Name  (k monitors)".
        /// </summary>
        public string Display
        {
            get
            {
                // A non-empty path is joined with a single backslash, e.g. "Building A\Floor 2"
                // plus "Desk" gives "Building A\Floor 2\Desk  (1 monitor)".
                if (!string.IsNullOrEmpty(ParentPath))
                    return $"{ParentPath}\\{Name}  ({MonitorCount} monitor{(MonitorCount == 1 ? "" : "s")})";
                // Plural rule: exactly 1 reads "monitor", anything else, including 0, reads
                // "monitors".
                return $"{Name}  ({MonitorCount} monitor{(MonitorCount == 1 ? "" : "s")})";
            }
        }
    }
}
