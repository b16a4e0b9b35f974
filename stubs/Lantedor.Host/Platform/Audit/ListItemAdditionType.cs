// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): how an item of an audited list changed.
namespace Lantedor.Platform.Audit
{
    public enum ListItemAdditionType
    {
        None,
        Add,
        Remove,
        Added,
        Removed,
        Modified,
        Update,
    }
}
