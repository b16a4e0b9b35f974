// Stand-in for the host platform's typed enum helper (Lantedor.Enum<T>).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class Enum<T> where T : struct, System.Enum
    {
        /// <summary>The members of the enum, in value order.</summary>
        public static IReadOnlyList<T> GetValues() => System.Enum.GetValues(typeof(T)).Cast<T>().ToList();

        /// <summary>Reads the member of that name (case ignored when asked); false when no member has it.</summary>
        public static bool TryParse(string value, bool ignoreCase, out T result) => System.Enum.TryParse(value, ignoreCase, out result);
    }
}
