using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces
{
    /// <summary>
    /// Where the proxy-based scanners of a synchronisation read from: the unit being synchronised and the
    /// datastore proxy of the synchronisation (a snapshot proxy for offline synchronisation).
    /// </summary>
    public sealed class SynchronizationDataSource
    {
        public SynchronizationDataSource(Guid unitGuid, IDatastoreProxy proxy)
        {
            UnitGuid = unitGuid;
            Proxy = proxy;
        }

        public Guid UnitGuid { get; }

        public IDatastoreProxy Proxy { get; }
    }
}
