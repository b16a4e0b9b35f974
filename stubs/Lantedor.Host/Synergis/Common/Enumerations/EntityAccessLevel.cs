// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.EntityAccessLevel (what a user may do with entities of a type).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityAccessLevel
    {
        None,
        View,
        Modify,
        Add,
        Delete
    }
}
