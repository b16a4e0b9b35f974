// Stand-in for the host platform's DateTime helper: a time is valid when it is neither DateTime.MinValue nor DateTime.MaxValue.
using System;

namespace Lantedor
{
    public static class DateTimeValidity
    {
        public static bool IsValid(this DateTime time) => time != DateTime.MinValue && time != DateTime.MaxValue;
    }
}
