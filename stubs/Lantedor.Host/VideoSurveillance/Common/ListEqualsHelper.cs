// Stand-in for the host platform's list comparison helper.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.VideoSurveillance.Common
{
    public static class ListEqualsHelper
    {
        /// <summary>
        /// Whether both lists hold equal items: in the same order, or in any order when <paramref name="ignoreOrder"/>.
        /// Two nulls are equal; a null and a list are not.
        /// </summary>
        public static bool ListEquals<T>(IList<T> first, IList<T> second, bool ignoreOrder = false)
        {
            if (first == null || second == null)
                return first == null && second == null;
            if (first.Count != second.Count)
                return false;
            if (!ignoreOrder)
                return first.SequenceEqual(second);
            var remaining = second.ToList();
            foreach (var item in first)
            {
                int index = remaining.FindIndex(other => EqualityComparer<T>.Default.Equals(item, other));
                if (index < 0)
                    return false;
                remaining.RemoveAt(index);
            }
            return true;
        }
    }
}
