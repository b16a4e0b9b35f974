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
    }
}
