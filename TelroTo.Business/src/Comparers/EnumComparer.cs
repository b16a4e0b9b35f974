/*
 * Orders and enumerates the values of an enum by an optional caller-supplied list, falling back to
 * the order Enum.GetValues returns, which sorts by underlying value. Values in the supplied list
 * come first in list order, and all others follow in default order, both in Compare and in
 * enumeration. For an enum {A,B,C} with the list [C,A], sorting and enumerating both give C, A, B.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Comparers
{
    public class EnumComparer<TEnum> : IComparer<TEnum>, IEnumerable<TEnum> where TEnum : struct, IConvertible
    {
        private readonly IList<TEnum> _defaultValues = new List<TEnum>();
        private readonly IList<TEnum> _reorderedValues = new List<TEnum>();

        public IList<TEnum> ReorderedValues
        {
            get
            {
                // An empty supplied list means no reordering, so lookups use the default list and
                // every defined value is found there.
                return _reorderedValues.Any() ? _reorderedValues : _defaultValues;
            }
        }

        public EnumComparer()
        {
            if (!typeof(TEnum).IsEnum) throw new ArgumentException("TEnum");
            foreach (var v in Enum.GetValues(typeof(TEnum)))
                _defaultValues.Add((TEnum)v);
        }

        public EnumComparer(IList<TEnum> reorderedValues)
            : this()
        {
            if (reorderedValues == null)
                reorderedValues = new List<TEnum>();
            
            _reorderedValues = reorderedValues;
        }

        public int Compare(TEnum x, TEnum y)
        {
            int indexX = ReorderedValues.IndexOf(x);
            int indexY = ReorderedValues.IndexOf(y);

            // A value missing from the active list sorts after every listed one; two missing
            // values fall back to their default positions.
            if (indexX == -1)
            {
                if (indexY == -1)
                {
                    indexX = _defaultValues.IndexOf(x);
                    indexY = _defaultValues.IndexOf(y);
                    return indexX.CompareTo(indexY);
                }
                return 1;
            }
            if (indexY == -1)
            {
                return -1;
            }
            return indexX.CompareTo(indexY);
        }

        private IEnumerable<TEnum> GetEnumerable()
        {
            // Values in the supplied list are yielded as given, duplicates included, then the
            // defaults it does not contain.
            return ReorderedValues.Concat(_defaultValues.Where(v => !ReorderedValues.Contains(v)));
        }

        public IEnumerator<TEnum> GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }
    }
}
