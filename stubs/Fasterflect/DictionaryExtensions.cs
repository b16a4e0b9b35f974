// Stand-in for the fasterflect package (not served): removes several keys of a dictionary at once.
using System.Collections.Generic;

namespace Fasterflect
{
    public static class DictionaryExtensions
    {
        public static void RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
                dictionary.Remove(key);
        }
    }
}
