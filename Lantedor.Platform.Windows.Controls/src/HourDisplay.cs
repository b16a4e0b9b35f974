namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Define the type of display to used based on the zoom of a grid.
    /// </summary>
    public enum HourDisplay
    {
        /// <summary>
        /// Display hours only.
        /// </summary>
        Hour,

        /// <summary>
        /// Display hours and half hours.
        /// </summary>
        HalfHour,

        /// <summary>
        /// Display hours, half hours and quarter hours.
        /// </summary>
        QuarterHour,

        /// <summary>
        /// Display only minutes.
        /// </summary>
        Minute
    };
}
