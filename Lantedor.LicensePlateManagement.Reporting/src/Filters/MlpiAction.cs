namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>What happened to a vehicle between two inventories of a parking facility.</summary>
    public enum MlpiAction
    {
        NoAction,
        Added,
        Removed,
        Moved,
    }
}
