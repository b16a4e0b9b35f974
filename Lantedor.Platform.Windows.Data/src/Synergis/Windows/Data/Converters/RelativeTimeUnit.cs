namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// The unit of a time span given relative to now.
    /// </summary>
    public enum RelativeTimeUnit
    {
        /// <summary>No unit.</summary>
        None,

        /// <summary>Weeks.</summary>
        Week,

        /// <summary>Days.</summary>
        Day,

        /// <summary>Hours.</summary>
        Hour,

        /// <summary>Minutes.</summary>
        Minute,

        /// <summary>Seconds.</summary>
        Second,

        /// <summary>Milliseconds.</summary>
        Millisecond,
    }
}
