// Stand-in for the host platform's Lantedor.Platform.Common.StringFormatter: a list of values typed with any separator
// (comma, semicolon, line break, tab) written as comma-separated values.
using System;
using System.Linq;

namespace Lantedor.Platform.Common
{
    public static class StringFormatter
    {
        private static readonly char[] s_separators = { ',', ';', '\r', '\n', '\t' };

        /// <summary>The values of <paramref name="values"/>, trimmed, empty ones left out, joined by commas.</summary>
        public static string ConvertToCommaSeparatedValues(string values)
        {
            if (string.IsNullOrEmpty(values))
                return string.Empty;
            return string.Join(",", values.Split(s_separators, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).Where(v => v.Length > 0));
        }
    }
}
