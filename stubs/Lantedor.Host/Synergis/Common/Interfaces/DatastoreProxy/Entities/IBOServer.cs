// Stand-in for the host platform's server entity: its drives, its default database server and the ports
// configured on it.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Data;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOServer : IBOEntity
    {
        string DefaultDatabaseServer { get; }

        IAsyncResult BeginGetDrives(AsyncCallback callback, object state);

        IEnumerable<DriveItemInfo> EndGetDrives(IAsyncResult result);

        List<ushort> GetListOfConfiguredPorts();

        /// <summary>The networks the server belongs to.</summary>
        IList<Guid> ParentNetworks { get; }
        /// <summary>The roles the server runs.</summary>
        IList<Guid> Roles { get; }

        IList<NetworkInterfaceInfo> NetworkInterfaces { get; }

        /// <summary>The servers that refer to this one.</summary>
        HashSet<Guid> GetServerReferences();
        /// <summary>The server's product version (null when not known).</summary>
        Version ExactVersion { get; }
        bool IsInBackwardCompatibilityMode { get; }
        IAsyncResult BeginGetDatabases(string databaseServer, string user, string password, DatabaseTypes databaseType, AsyncCallback callback, object state);
        IEnumerable<string> EndGetDatabases(IAsyncResult result);
        IAsyncResult BeginGetDatabaseServers(bool localOnly, AsyncCallback callback, object state);
        IEnumerable<string> EndGetDatabaseServers(IAsyncResult result);
        IServerInformationService GetServerInformationService();
        /// <summary>The server's time zone (null when not known).</summary>
        TimeZoneInfo TimeZone { get; }


        /// <summary>The certificate the server presents (its id in the directory).</summary>
        Guid ServerCertificate { get; }
    }
}
