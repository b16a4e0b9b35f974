// Stand-in for the host's macro entity: its definition, as XML.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMacro : IBOEntity
    {
        /// <summary>The macro's definition (code and execution context), as XML text.</summary>
        string XmlInfo { get; }

        /// <summary>Whether that user holds the privilege on this macro.</summary>
        Lantedor.Sentinel.Common.Interfaces.Privileges.PrivilegeInfo UserHasEntityPrivilege(System.Guid user, Lantedor.Synergis.Common.Enumerations.Privilege privilege);
    }
}
