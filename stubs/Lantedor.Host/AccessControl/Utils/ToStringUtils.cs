// Stand-in for the host platform's text helpers.
using System;
using System.Collections;

namespace Lantedor.AccessControl.Utils
{
    public static class ToStringUtils
    {
        public static string EnumerableToString(IEnumerable e) => e.EnumerableToString();
    }
}
