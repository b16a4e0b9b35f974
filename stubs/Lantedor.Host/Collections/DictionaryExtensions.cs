// Stand-in for the host platform's dictionary helpers (Lantedor.Collections.DictionaryExtensions).
using System.Collections.Generic;

namespace Lantedor.Collections
{
    public static class DictionaryExtensions
    {
        /// <summary>Removes the given keys from the dictionary.</summary>
        public static void RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
                dictionary.Remove(key);
        }
    }
}
