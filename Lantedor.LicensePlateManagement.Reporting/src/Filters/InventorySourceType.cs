namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>Which inventory of a parking facility the inventory report reads.</summary>
    public enum InventorySourceType
    {
        Latest,
        Specific,
        UntaggedReads,
    }
}
