// Stand-in for the host platform's states an entity can be in.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum States
    {
        RootArea,
        CardholderSynchronized,
        Deleted,
        FromExternalSystem,
        Synchronized,
        FederationArea,
        sVisibleToAdmin,
        Removed,
        Non_Exportable,
        Expired,
        IsOffline,
        CoreRelationshipLimitReached,
        Shared,
        BuiltIn,
        Disabled,
        ReplacedSomewhere,
    }
}
