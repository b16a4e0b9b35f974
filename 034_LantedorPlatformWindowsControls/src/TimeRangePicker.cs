using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Picker of a time span given as a count of one time unit.
    /// </summary>
    public class TimeRangePicker : Control
    {
        /// <summary>
        /// The units the picker offers, from the largest to the smallest.
        /// </summary>
        public enum TimeUnit
        {
            Days,
            Hours,
            Minutes,
            Seconds
        }
    }
}
