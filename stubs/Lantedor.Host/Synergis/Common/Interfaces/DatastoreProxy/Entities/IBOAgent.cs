// Stand-in for the host platform's agent entity (an agent of a role, on one server).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAgent : IBOEntity
    {
        /// <summary>The role this agent runs for.</summary>
        Guid RoleId { get; }
    }
}
