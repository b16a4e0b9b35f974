// Stand-in for the host platform's transient states an entity shows on a map besides its own states (Lantedor.Synergis.Common.Enumerations.TransientEntityState).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum TransientEntityState
    {
        Unavailable = -1,
    }
}
