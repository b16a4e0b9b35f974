namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents the relative time where the task will refresh
    /// </summary>
    public class RelativeTime
    {
        /// <summary>
        /// Gets the interval value.
        /// </summary>
        /// <value>
        /// The interval.
        /// </value>
        public int Interval { get; }

        /// <summary>
        /// Gets the time unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public RelativeTimeUnit Unit { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeTime"/> class.
        /// </summary>
        /// <param name="interval">The interval value.</param>
        /// <param name="unit">The time unit.</param>
        public RelativeTime(int interval, RelativeTimeUnit unit)
        {
            Interval = interval;
            Unit = unit;
        }
    }
}
