using System.Collections;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Comparer for entity items.
/// </summary>
public sealed class EntityItemComparer : IComparer, IComparer<EntityItem>
{
    /// <summary>
    /// Compares entity items during sort operation.
    /// </summary>
    public int Compare(object x, object y)
    {
        return Compare(x as EntityItem, y as EntityItem);
    }

    /// <summary>
    /// Compares entity items during sort operation.
    /// </summary>
    public int Compare(EntityItem x, EntityItem y)
    {
        if (x != null && y != null)
        {
            // Unknowns always sort last. Two UnknownsItem instances compare as greater both ways,
            // so the order is only consistent with at most one in the list.
            if (x is UnknownsItem)
                return int.MaxValue;

            if (y is UnknownsItem)
                return int.MinValue;

            return x.SortName.CompareTo(y.SortName);
        }

        // A null or non-EntityItem argument counts as equal to anything.
        return 0;
    }
}
