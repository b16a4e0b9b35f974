namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// What a mouse drag over the <see cref="ScheduleControl"/> grid selects.
    /// </summary>
    public enum TrackingMode
    {
        /// <summary>No drag in progress.</summary>
        None,

        /// <summary>The top-left corner: the whole grid.</summary>
        All,

        /// <summary>The day column: whole days.</summary>
        Days,

        /// <summary>The hour legend: whole hours.</summary>
        Hours,

        /// <summary>A range of cells.</summary>
        Cell,
    }
}
