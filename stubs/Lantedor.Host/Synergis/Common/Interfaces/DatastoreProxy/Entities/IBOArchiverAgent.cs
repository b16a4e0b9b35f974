// Stand-in for the host platform's archiver agent entity (the archiver role's process on one server).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOArchiverAgent : IBOEntity
    {
        /// <summary>The server the agent runs on.</summary>
        Guid ServerId { get; }

        new string Name { get; set; }

        /// <summary>The agent's own configuration, as XML.</summary>
        string SpecificConfigXml { get; set; }

        void SetDatabaseConfiguration(Lantedor.Synergis.Common.XmlBusinessObjects.Role.IDatabaseConfiguration configuration);

        void SetServer(Guid serverId, string serverName);
    }
}
