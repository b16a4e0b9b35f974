// Stand-in for the host platform's general extension helpers (Lantedor.Sentinel.Common.Extensions).
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common
{
    public static class Extensions
    {
        /// <summary>Adds the key with addValue, or replaces its value with updateValueFactory(old value); returns the value stored.</summary>
        public static TValue AddOrUpdate<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, TValue addValue, Func<TValue, TValue> updateValueFactory)
        {
            var value = dictionary.TryGetValue(key, out var previous) ? updateValueFactory(previous) : addValue;
            dictionary[key] = value;
            return value;
        }

        /// <summary>The format filled with the arguments in the current culture.</summary>
        public static string Format(string format, params object[] args)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
        }
    }
}
