// Stand-in for the host's user group entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUserGroup : IBOPrivilegedEntity
    {
        /// <summary>True when the group or one of its ancestors is synchronised with an external directory.</summary>
        bool HasSyncedParent();

        string EmailAddress { get; }
    }
}
