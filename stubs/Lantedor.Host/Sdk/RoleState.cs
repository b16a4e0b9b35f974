// Stand-in for the SDK's RoleState (the state of an entity's role).
namespace Lantedor.Sdk
{
    public enum RoleState
    {
        Online,
        Offline,
        Warning,
    }
}
