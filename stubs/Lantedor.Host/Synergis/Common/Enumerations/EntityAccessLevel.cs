// Stand-in for the host's entity access levels.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityAccessLevel
    {
        None = 0,
        ReadPropertyGroup0,
        View,
        Use,
        Edition,
        Manage,
        Administrate,
    }
}
