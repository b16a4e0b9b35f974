// Stand-in for the host platform's duration literals (5.Seconds()).
using System;

namespace Lantedor.AccessControl.Utils
{
    public static class TimeSpanExtensions
    {
        public static TimeSpan Seconds(this int value) => TimeSpan.FromSeconds(value);
    }
}
