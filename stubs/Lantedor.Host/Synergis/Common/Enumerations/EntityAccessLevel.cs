// Stand-in for the host platform's access levels of a user on an entity.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityAccessLevel
    {
        View,
        EditConfiguration,
        None,
        Modify,
        Add,
        Delete,
        ReadPropertyGroup0,
        Use,
        Edition,
        Manage,
        Administrate,
        Edit,
        Configure,
        Master,
        Open,
        Move,
        Display,
        Remove,
        Show,
        Read,
        Control,
        Modification,
        Own,
        Assign,
    }
}
