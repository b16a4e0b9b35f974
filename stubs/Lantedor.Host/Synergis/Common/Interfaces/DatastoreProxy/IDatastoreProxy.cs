// Stand-in for the host platform's datastore proxy (the role's gateway to the directory's entities).
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        Guid ApplicationGuid { get; }
        IEntityManager EntityManager { get; }
        /// <summary>The cache of files (pictures, sounds) the directory holds.</summary>
        IFileCacheManager FileCacheManager { get; }
        IAlarmManager AlarmManager { get; }
        IRequestManager RequestManager { get; }
        IEventManager EventManager { get; }
        IAuditTrailsManager AuditTrailsManager { get; }
        IActivityTrailsManager ActivityTrailsManager { get; }
        IWFCertificate WFCertificate { get; }

        /// <summary>Raised for each routable (action, event) that reaches this proxy.</summary>
        event EventHandler<RoutableReceivedEventArgs> RoutableReceived;

        /// <summary>The logged-on user is an administrator.</summary>
        bool IsAdministrator { get; }
    }
}
