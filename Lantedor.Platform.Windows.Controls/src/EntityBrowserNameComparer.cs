/*
 * Orders browser items by name, with diacritics removed and case ignored, and breaks ties between
 * equal names by guid text.
 */
namespace Lantedor.Platform.Windows.Controls;

using System;
using System.Collections;
using Lantedor.Sentinel.Resources;
using Lantedor.Utils;

public class EntityBrowserNameComparer : IComparer
{
    public int Compare(object x, object y)
    {
        if (x is BrowserItem itemA && y is BrowserItem itemB)
        {
            // Appending the Base64 guid after the name orders items with equal names by their guid
            // text.
            string aGuidAsStr = Convert.ToBase64String(itemA.Guid.ToByteArray());
            string bGuidAsStr = Convert.ToBase64String(itemB.Guid.ToByteArray());

            string preparedA = Utilities.RemoveDiacritics(itemA.Name ?? string.Empty);
            string preparedB = Utilities.RemoveDiacritics(itemB.Name ?? string.Empty);

            string valueA = $"{preparedA} {aGuidAsStr}\\";
            string valueB = $"{preparedB} {bGuidAsStr}\\";

            return string.Compare(valueA, valueB, StringComparison.OrdinalIgnoreCase);
        }

        // Any pair that is not two BrowserItems compares as equal.
        return 0;
    }
}
