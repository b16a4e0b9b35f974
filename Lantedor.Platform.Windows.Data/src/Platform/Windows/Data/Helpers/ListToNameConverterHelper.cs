using System;
using System.Linq;

namespace Lantedor.Platform.Windows.Data.Helpers
{
    /// <summary>
    /// Helper to convert list to name
    /// </summary>
    public class ListToNameConverterHelper
    {
        /// <summary>
        /// Converts comma separated values to a comma separated list of names.
        /// </summary>
        public static string ConvertListItemsToNames(Func<string, string> GetName, string concatenatedValues, bool shouldSort)
        {
            // Values are split on ',' without trimming, so "a, b" passes " b" to GetName.
            // Duplicates are dropped before lookup, and items whose name comes back null or empty
            // are skipped.
            var names = EnumerableExtras.Distinct(concatenatedValues.Split(',')).Select(GetName).Where(name => !string.IsNullOrEmpty(name)).ToList();
            if (shouldSort)
            {
                // Sorting uses the default string comparer on the resolved names, not on the raw
                // values.
                names.Sort();
            }
            return string.Join(", ", names);
        }
    }
}
