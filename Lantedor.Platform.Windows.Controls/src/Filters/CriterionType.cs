namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// How a custom field criterion matches: one value or a range.
    /// </summary>
    public enum CriterionType
    {
        Value,
        Range,
    }
}
