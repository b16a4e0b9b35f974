// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.UpdateType (kind of change of a directory entity).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum UpdateType
    {
        Added,
        Modified,
        Deleted,
    }
}
