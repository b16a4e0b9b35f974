using System;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Shared helper for mapping a decoder unit's IP address to its
    /// VF display label.
    ///
    /// VF numbering follows a fixed schedule of last octets:
    ///     VF1   -> .30
    ///     VF2   -> .40
    ///     VF3   -> .50
    ///     VF4   -> .60
    ///     VF5   -> .70
    ///     VF6   -> .80
    ///     VF7   -> .90
    ///     VF8   -> .100
    ///     VF9   -> .32
    ///     VF10  -> .33
    /// and a "VF.<octet>" fallback for anything off-schedule, so
    /// the user still sees the raw octet that produced the label.
    /// </summary>
    public static class VfLabel
    {
        /// <summary>
        /// Order matters: a label is the 1-based index here plus one, so "32" at index 8 yields
        /// "VF9". Inserting or reordering entries renumbers every later label.
        /// </summary>
        private static readonly string[] PriorityLastOctets = new string[]
        {
            "30", "40", "50", "60", "70", "80", "90", "100", "32", "33"
        };

        /// <summary>
        /// Returns "VFn"  (where n is 1..10) when the IP's last octet matches
        /// the schedule, or "VF.&lt;octet&gt;" otherwise.
        ///
        /// Examples:
        ///     "192.168.0.30"  -> "VF1"
        ///     "192.168.0.40"  -> "VF2"
        ///     "192.168.0.32"  -> "VF9"
        ///     "192.168.0.99"  -> "VF.99"     (not in schedule)
        ///     null/empty      -> "VF?"
        /// </summary>
        public static string For(string ipAddress)
        {
            if (string.IsNullOrWhiteSpace(ipAddress))
                return "VF?";

            // Last octet = everything after the final dot.
            string[] parts = ipAddress.Split('.');
            // Split always returns at least one element, so this guard never fires; an input
            // without dots becomes its own "last octet", e.g. "abc" gives "VF.abc".
            if (parts.Length == 0) return "VF?";
            string lastOctet = parts[parts.Length - 1];

            // Comparison is exact string match, so "030" or a trailing space falls through to the
            // fallback.
            int idx = Array.IndexOf(PriorityLastOctets, lastOctet);
            if (idx < 0)
                return "VF." + lastOctet;

            return "VF" + (idx + 1);
        }
    }
}
