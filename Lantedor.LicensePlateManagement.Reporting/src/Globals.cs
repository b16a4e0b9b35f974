namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Names of the report fields that several AutoVu reports share.
    /// </summary>
    public static class Globals
    {
        /// <summary>The field that holds a report's time range.</summary>
        public const string TimeRange = nameof(TimeRange);
    }
}
