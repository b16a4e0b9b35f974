namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>Kind of value an advanced-search filter edits; the dialog shows the matching editor.</summary>
    public enum FilterValueType
    {
        Default,
        Text,
        Numeric,
        DateTime,
        Enumerable,
    }
}
