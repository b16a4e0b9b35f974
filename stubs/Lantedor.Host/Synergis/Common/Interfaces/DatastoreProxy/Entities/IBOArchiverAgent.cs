// Stand-in for the host platform's archiver agent entity (the archiver role's process on one server).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOArchiverAgent : IBOEntity
    {
        /// <summary>The server the agent runs on.</summary>
        Guid ServerId { get; }
    }
}
