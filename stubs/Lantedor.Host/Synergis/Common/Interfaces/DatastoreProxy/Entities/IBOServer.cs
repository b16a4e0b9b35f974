// Stand-in for the host platform's server entity: its drives, its default database server and the ports
// configured on it.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Services;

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
    }
}
