// Stand-in for the host platform's argument guard.
using System;

namespace Lantedor
{
    public static class Guard
    {
        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
                throw new ArgumentNullException(name);
        }

        public static void NotNull(object argument, string name) => ArgumentNotNull(argument, name);

        public static void ArgumentNotNullOrEmptyString(string argument, string name)
        {
            ArgumentNotNull(argument, name);
            if (argument.Length == 0)
                throw new ArgumentException("The string must not be empty.", name);
        }

        public static void ArgumentNotNegative(long value, string name)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(name, value, "The value must not be negative.");
        }

        /// <summary>Throws unless minimum &lt;= value &lt;= maximum.</summary>
        public static void ArgumentInRange(long minimum, long maximum, long value, string name)
        {
            if (value < minimum || value > maximum)
                throw new ArgumentOutOfRangeException(name, value, $"The value must be between {minimum} and {maximum}.");
        }

        /// <summary>Throws when value &lt; minimum.</summary>
        public static void ArgumentNotBelowRange(long minimum, long value, string name)
        {
            if (value < minimum)
                throw new ArgumentOutOfRangeException(name, value, $"The value must be at least {minimum}.");
        }

        /// <summary>Throws when the GUID is empty.</summary>
        public static void NotEmptyGuid(Guid argument, string name)
        {
            if (argument == Guid.Empty)
                throw new ArgumentException("The GUID must not be empty.", name);
        }
    }
}
