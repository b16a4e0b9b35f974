namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Which label the <see cref="DateTimeRangePicker"/> shows for an end of its range.
    /// </summary>
    public enum SelectedTimeLabel
    {
        /// <summary>The end is the current time.</summary>
        NowTime,

        /// <summary>The end is a time the user set.</summary>
        SetTime,
    }
}
