namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Defines all possible options for a DateTimeRange
    /// </summary>
    public enum DateTimeRangeType
    {
        /// <summary>
        /// The anytime.
        /// </summary>
        Anytime,

        /// <summary>
        /// The relative.
        /// </summary>
        Relative,

        /// <summary>
        /// The absolute.
        /// </summary>
        Absolute,

        /// <summary>
        /// The relative in future.
        /// </summary>
        RelativeInFuture,

        /// <summary>
        /// No range.
        /// </summary>
        None,

        /// <summary>The relative range in the past (the same as Relative).</summary>
        RelativeInPast = Relative,

        /// <summary>No time restriction (the same as Anytime).</summary>
        All = Anytime,

        Within = Relative,

        AbsoluteDate = Absolute,

        Range = Absolute,

        TimeFrame = Relative,

        DateRange = Absolute,

        RelativeDateAgo = Relative
    }
}
