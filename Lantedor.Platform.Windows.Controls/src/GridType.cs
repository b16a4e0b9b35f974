namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Define the type of grid supported by scheduling controls.
    /// </summary>
    public enum GridType
    {
        /// <summary>
        /// Grid divided into a single line per day
        /// </summary>
        Week,

        /// <summary>
        /// Grid divided into lines representing days
        /// </summary>
        SingleDay,

        /// <summary>
        /// Grid divided into lines representing days overlapped
        /// </summary>
        OverlappedDay
    }
}
