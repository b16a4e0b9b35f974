// Stand-in for the host platform's clock helpers: the time now, from the replaceable TimeProvider.
using System;

namespace Lantedor.Diagnostics.Timing
{
    public static class TimeEx
    {
        public static DateTime UtcNow => TimeProvider.Current.UtcNow;
    }
}
