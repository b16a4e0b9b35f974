// Stand-in for the host platform's list-view sorter (Lantedor.Windows.Data.Comparers): compares items property by property along sort descriptions, text in natural order.
using System;
using System.Collections;
using System.ComponentModel;

namespace Lantedor.Windows.Data.Comparers
{
    public class NaturalSortComparer : IComparer
    {
        private readonly SortDescriptionCollection m_sortDescriptions;
        private readonly NaturalStringComparer m_stringComparer = new NaturalStringComparer();

        public NaturalSortComparer(SortDescriptionCollection sortDescriptions)
        {
            m_sortDescriptions = sortDescriptions ?? new SortDescriptionCollection();
        }

        /// <summary>The first sort description whose property differs decides; strings in natural order, other comparables by value, nulls first.</summary>
        public int Compare(object x, object y)
        {
            foreach (SortDescription description in m_sortDescriptions)
            {
                object a = GetValue(x, description.PropertyName);
                object b = GetValue(y, description.PropertyName);
                int result;
                if (a == null || b == null)
                    result = a == null ? (b == null ? 0 : -1) : 1;
                else if (a is string sa && b is string sb)
                    result = m_stringComparer.Compare(sa, sb);
                else if (a is IComparable ca && a.GetType() == b.GetType())
                    result = ca.CompareTo(b);
                else
                    result = m_stringComparer.Compare(a.ToString(), b.ToString());

                if (result != 0)
                    return description.Direction == ListSortDirection.Descending ? -result : result;
            }
            return 0;
        }

        private static object GetValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
                return item;
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(propertyName, false);
            return property?.GetValue(item);
        }
    }
}
